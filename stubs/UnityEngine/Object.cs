// Stand-in for the Unity engine: its objects, game objects and components, as the project and the start call them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual string Shown => null;

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        public static void Destroy(Object obj)
        {
            PlayerLoop.toDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            PlayerLoop.End(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.AllComponents().OfType<T>().FirstOrDefault(c => c);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        internal static List<Component> AllComponents()
        {
            return all.ToList().SelectMany(go => go.components.ToList()).ToList();
        }

        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Remove(component is Transform ? transform : null);
            transform = component as Transform ?? transform;
            components.Add(component);
            // Only queued for Start on the next frame; Unity also calls Awake and OnEnable inside
            // AddComponent, which this stub never sends.
            if (component is MonoBehaviour behaviour) { PlayerLoop.toStart.Add(behaviour); }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.components.OfType<T>().Concat(transform.children.SelectMany(child => child.GetComponentsInChildren<T>())).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Transform parent
        {
            get => parentTransform;
            // Only relinks the child lists and keeps localPosition as is; Unity's parent setter
            // keeps the world position and changes localPosition to match.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect { get; set; }

        internal override string Shown => rect.width > 0 ? $"| {name} at {localPosition}" : null;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here; Unity sends OnEnable or OnDisable when it changes.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
