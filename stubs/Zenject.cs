// Replacement for Zenject, which no registry here serves, written from the game's calls: the
// host binds a scene's instances by type, as a SceneContext would, and InjectGameObject fills
// the [Inject] fields of each component of an object.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute
    {
    }

    public class DiContainer
    {
        private readonly Dictionary<Type, object> bindings = new Dictionary<Type, object>();

        public DiContainer()
        {
            BindInstance(this);
        }

        public void BindInstance<T>(T instance)
        {
            bindings[typeof(T)] = instance;
        }

        public void InjectGameObject(GameObject gameObject)
        {
            foreach (Component component in gameObject.components)
            {
                for (Type type = component.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsDefined(typeof(InjectAttribute)))
                        {
                            continue;
                        }
                        if (!bindings.TryGetValue(field.FieldType, out object instance))
                        {
                            throw new InvalidOperationException("Unable to resolve " + field.FieldType.Name + " for " + type.Name + "." + field.Name + " on " + gameObject.name);
                        }
                        field.SetValue(component, instance);
                    }
                }
            }
        }
    }
}
