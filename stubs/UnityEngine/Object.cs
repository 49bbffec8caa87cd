// A plain stand-in for the Unity engine's objects, not the engine: game objects, components and
// transforms, with only the members that src/ and the example call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private bool destroyed;

        public string name { get; set; }

        /// <summary>A live component of type T among the game objects created so far.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.all.SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }

        /// <summary>This stand-in never unloads a scene, so every object already outlives a load.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>From now on the object compares equal to null. A game object takes its components and children with it.</summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject && GameObject.all.Remove(gameObject))
            {
                foreach (var component in gameObject.components) { component.destroyed = true; }
                foreach (var child in GameObject.all.Where(g => ReferenceEquals(g.transform.parent, gameObject.transform)).ToList()) { Destroy(child); }
            }
        }

        // As in the engine, a destroyed object compares equal to null and converts to false.
        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = a is null || a.destroyed, bIsNull = b is null || b.destroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return exists != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
        public Transform parent { get; private set; }

        public void SetParent(Transform parent)
        {
            this.parent = parent;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>Calls the named method, public or private, on each component that has it, as the engine
        /// calls Awake, OnLevelWasLoaded and Update.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components.ToList())
            {
                var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                var arguments = method?.GetParameters().Length > 0 ? new[] { value } : null;
                method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
        }
    }
}
