// Stand-in for Unity: finds script messages by name (the most derived declaration only) and calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Looks for a message on the nearest type, from the script's class up to but not including
    /// MonoBehaviour, that declares it with exactly the wanted parameter, and caches the answer,
    /// null included. Invoke logs a thrown exception and returns null, so the caller goes on.
    /// </summary>
    internal static class Messages
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, Type), MethodInfo> Cache = new Dictionary<(Type, string, Type), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, Type parameter)
        {
            var key = (type, name, parameter);
            if (Cache.TryGetValue(key, out var cached))
            {
                return cached;
            }

            MethodInfo found = null;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (var method in t.GetMethods(Declared))
                {
                    if (method.Name == name && Matches(method, parameter))
                    {
                        found = method;
                        break;
                    }
                }
            }

            Cache[key] = found;
            return found;
        }

        private static bool Matches(MethodInfo method, Type parameter)
        {
            if (method.IsGenericMethodDefinition)
            {
                return false;
            }

            var parameters = method.GetParameters();
            if (parameter == null)
            {
                return parameters.Length == 0;
            }

            return parameters.Length == 1 && parameters[0].ParameterType == parameter;
        }

        internal static void Send(MonoBehaviour target, string name)
        {
            Invoke(target, Find(target.GetType(), name, null), null);
        }

        internal static void Send(MonoBehaviour target, string name, object argument)
        {
            Invoke(target, Find(target.GetType(), name, argument.GetType()), new[] { argument });
        }

        internal static void Start(MonoBehaviour target)
        {
            if (Invoke(target, Find(target.GetType(), "Start", null), null) is IEnumerator routine)
            {
                target.StartCoroutine(routine);
            }
        }

        internal static bool SendEvent(MonoBehaviour target, string name, string argument)
        {
            var type = target.GetType();
            var withString = Find(type, name, typeof(string));
            var plain = Find(type, name, null);
            if (withString != null && (argument != null || plain == null))
            {
                Invoke(target, withString, new object[] { argument });
                return true;
            }

            if (plain != null)
            {
                Invoke(target, plain, null);
                return true;
            }

            return false;
        }

        internal static object Invoke(object target, MethodInfo method, object[] arguments)
        {
            if (method == null)
            {
                return null;
            }

            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                return null;
            }
        }
    }
}
