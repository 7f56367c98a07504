// Stand-in for Unity: the listener list of a UnityEvent; listeners added while the host declares a scene or prefab are persistent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<KeyValuePair<Delegate, bool>> listeners = new List<KeyValuePair<Delegate, bool>>();

        public void RemoveAllListeners()
        {
            listeners.RemoveAll(listener => !listener.Value);
        }

        /// <summary>
        /// Unity's AddListener always adds a runtime, non-persistent listener. This stub marks the
        /// listener persistent while Builds.Building is set, so RemoveAllListeners keeps it and
        /// CloneFor copies it.
        /// </summary>
        internal void AddCall(Delegate call)
        {
            listeners.Add(new KeyValuePair<Delegate, bool>(call, Builds.Building));
        }

        internal List<Delegate> Calls()
        {
            var calls = new List<Delegate>();
            foreach (var listener in listeners)
            {
                if (listener.Value)
                {
                    calls.Add(listener.Key);
                }
            }

            foreach (var listener in listeners)
            {
                if (!listener.Value)
                {
                    calls.Add(listener.Key);
                }
            }

            return calls;
        }

        internal UnityEventBase CloneFor(IDictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var listener in listeners)
            {
                if (!listener.Value)
                {
                    continue;
                }

                var call = listener.Key;
                if (call.Target is Object target && map.TryGetValue(target, out var mapped))
                {
                    call = Delegate.CreateDelegate(call.GetType(), mapped, call.Method);
                }

                copy.listeners.Add(new KeyValuePair<Delegate, bool>(call, true));
            }

            return copy;
        }
    }
}
