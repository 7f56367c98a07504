// Stand-in for Unity: a named object in the hierarchy that carries components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal Transform transformValue;
        [NonSerialized] internal bool activeSelfValue = true;
        [NonSerialized] internal bool isTemplate;
        [NonSerialized] internal bool dontDestroy;
        [NonSerialized] internal bool pendingDestroy;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            Init(name);
            World.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool isTemplate)
        {
            Init(name);
            this.isTemplate = isTemplate;
        }

        private void Init(string name)
        {
            nameValue = name;
            transformValue = new Transform();
            transformValue.gameObjectValue = this;
            components.Add(transformValue);
        }

        public Transform transform
        {
            get { return transformValue; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is accepted, unlike Unity, which rejects a tag that is not defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is accepted, unlike Unity, which rejects layers outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transformValue; t != null; t = t.parentValue)
                {
                    if (!t.gameObjectValue.activeSelfValue)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }

            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            if (was != now)
            {
                World.ActiveChanged(this, now);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)World.AddComponent(this, typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return World.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            foreach (var component in components)
            {
                if (!component.destroyed && component is T found)
                {
                    return found;
                }
            }

            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var component in components)
            {
                if (!component.destroyed && type.IsInstanceOfType(component))
                {
                    return component;
                }
            }

            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var component in components)
            {
                if (!component.destroyed && component is T match)
                {
                    found.Add(match);
                }
            }

            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            World.CollectInChildren(this, includeInactive, true, found);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            World.CollectInChildren(this, includeInactive, false, found);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transformValue; t != null; t = t.parentValue)
            {
                var go = t.gameObjectValue;
                if (!go.activeInHierarchy)
                {
                    continue;
                }

                var found = go.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }

            return default(T);
        }

        public static GameObject Find(string name)
        {
            return World.Find(name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            foreach (var go in World.Hierarchy())
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }

            return null;
        }
    }
}
