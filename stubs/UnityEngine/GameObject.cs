// Engine stand-in for Unity: GameObject. A placeholder (a scene root, a prefab from Resources or a
// bundle, or what was filled in for a serialized field) answers GetComponent with a blank component
// when it has none, as the README describes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps an object's components in one list, its Transform first, and searches that list for
    /// component, child and parent lookups, adding required components before the one asked for.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool placeholder;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        internal string sceneName;
        bool active = true;

        public Transform transform { get; }

        public int layer { get; set; }

        internal GameObject(string name, bool placeholder, bool isAsset)
        {
            this.name = name;
            this.placeholder = placeholder;
            this.isAsset = isAsset;
            transform = new RectTransform();
            transform.Attach(this);
            components.Add(transform);
            if (!isAsset) EnginePlayer.AddRoot(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed) return false;
                var parent = transform.parent;
                return parent == null ? !isAsset : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
            // scripts.
            active = value;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            var found = components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
            if (found != null || !placeholder) return found;
            var concrete = EnginePlayer.ConcreteType(type);
            return concrete == null ? null : AddComponent(concrete);
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(c => require.requiredComponent.IsInstanceOfType(c)))
                {
                    AddComponent(require.requiredComponent);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.Attach(this);
            components.Add(component);
            if (placeholder) EnginePlayer.Fill(component);
            var awake = type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Awake runs here even on an inactive object, while Unity defers it until the object
            // becomes active.
            if (awake != null && awake.GetParameters().Length == 0) awake.Invoke(component, null);
            return component;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var found = FindInChildren<T>(this, includeInactive);
            return found != null || !placeholder ? found : GetComponent<T>();
        }

        static T FindInChildren<T>(GameObject go, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return default(T);
            var own = go.components.OfType<T>().FirstOrDefault();
            if (own != null) return own;
            foreach (var child in go.transform.children)
            {
                var found = FindInChildren<T>(child.gameObject, includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.components.OfType<T>().FirstOrDefault();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>
        /// Calls the method of that name, public or not, on every script of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components.ToList())
            {
                var method = component.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // A component without the method is skipped silently, while Unity's SendMessage by
                // default logs an error when no component has it.
                if (method == null) continue;
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }
}
