// Stand-in for the Unity engine: the object model (objects, game objects, components,
// transforms). Nothing is rendered; PlayerLoop runs the scripts' lifecycle frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;

        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// Clones a game object, or a component's game object, with copies of its components and
        /// children, named "name(Clone)" and placed at the position.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject clone = source.Clone(null);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            if (clone.live)
            {
                PlayerLoop.EnableTree(clone);
            }
            if (original is GameObject)
            {
                return (T)(Object)clone;
            }
            return (T)(Object)clone.components[source.components.IndexOf((Component)(Object)original)];
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                PlayerLoop.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
            gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return PlayerLoop.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }
    }

    public enum PrimitiveType
    {
        Cube
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        private bool active = true;

        internal bool keep;

        internal bool prefab;

        /// <summary>
        /// Called once when the object is destroyed, by Destroy or a scene load.
        /// </summary>
        internal Action onDestroy;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            PlayerLoop.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        internal bool live { get { return !prefab && !destroyed && !PlayerLoop.Building && activeInHierarchy; } }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject cube = new GameObject(type.ToString());
            cube.AddComponent<BoxCollider>();
            return cube;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            if (component is Transform newTransform)
            {
                // A RectTransform takes the place of the plain Transform.
                newTransform.localPosition = transform.localPosition;
                newTransform.SetParent(transform.parent);
                transform.SetParent(null);
                components.Remove(transform);
            }
            Attach(component);
            if (live)
            {
                PlayerLoop.Enable(component);
            }
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is Transform newTransform)
            {
                transform = newTransform;
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool wasLive = live;
            active = value;
            if (!wasLive && live)
            {
                PlayerLoop.EnableTree(this);
            }
            else if (wasLive && !live)
            {
                PlayerLoop.DisableTree(this);
            }
        }

        /// <summary>
        /// Calls the method of that name on every component that has one, private ones too.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components.ToList())
            {
                PlayerLoop.Send(component, methodName, value);
            }
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject clone = new GameObject(name);
            clone.transform.SetParent(parent);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            clone.transform.localEulerAngles = transform.localEulerAngles;
            clone.active = active;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                clone.Attach(component.CopyFor(clone));
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Clone(clone.transform);
            }
            return clone;
        }
    }

    public class Component : Object
    {
        internal bool awakened;

        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyFor(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awakened = false;
            copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the body at once up to its first yield; PlayerLoop resumes it on later frames.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;

        internal IEnumerator routine;

        internal int readyFrame;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles { get; set; }

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void Translate(Vector3 translation)
        {
            localPosition += translation;
        }

        public void Rotate(Vector3 eulers)
        {
            localEulerAngles += eulers;
        }
    }

    public class RectTransform : Transform
    {
    }
}
