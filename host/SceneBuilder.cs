using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Zenject;

namespace Host
{
    /// <summary>
    /// Builds a scene's objects in code, sets their serialized fields as Unity's loading does,
    /// and injects them from the bindings a SceneContext would make.
    /// </summary>
    internal class SceneBuilder
    {
        private readonly List<GameObject> made = new List<GameObject>();

        public DiContainer Container { get; } = new DiContainer();

        public GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f)
        {
            GameObject gameObject = new GameObject(name);
            gameObject.transform.SetParent(parent?.transform);
            gameObject.transform.localPosition = new Vector3(x, y, 0f);
            made.Add(gameObject);
            return gameObject;
        }

        /// <summary>
        /// Adds the component with its serialized fields: strings Unity leaves empty, not null,
        /// then the given ones by name.
        /// </summary>
        public static T Add<T>(GameObject gameObject, params (string name, object value)[] fields) where T : Component, new()
        {
            T component = gameObject.AddComponent<T>();
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.FieldType == typeof(string) && field.GetValue(component) == null)
                {
                    field.SetValue(component, string.Empty);
                }
            }
            foreach ((string name, object value) in fields)
            {
                Set(component, name, value);
            }
            return component;
        }

        public static void Set(object target, string name, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo field = type.GetField(name, flags);
                PropertyInfo property = type.GetProperty(name, flags);
                if (field != null || property != null)
                {
                    field?.SetValue(target, value);
                    property?.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>
        /// Injects each object still in the scene; prefab templates were taken out.
        /// </summary>
        public void Inject()
        {
            List<GameObject> loaded = PlayerLoop.Objects.ToList();
            made.Where(loaded.Contains).ToList().ForEach(Container.InjectGameObject);
        }
    }
}
