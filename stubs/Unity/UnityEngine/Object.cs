// Stand-in for Unity: the root of all engine objects, with Unity's destroyed-object equality.
using System;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal string nameValue = "";
        [NonSerialized] internal bool destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return nameValue;
        }

        internal virtual void SetName(string value)
        {
            nameValue = value;
        }

        public static void Destroy(Object obj)
        {
            World.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            World.DontDestroyOnLoad(target);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)World.FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return World.FindObjectOfType(type);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return World.FindObjectsOfType<T>();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }

            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return destroyed;
            }

            return other is Object obj && this == obj;
        }

        /// <summary>
        /// Uses the reference hash, where Unity returns the instance ID.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.destroyed;
        }
    }
}
