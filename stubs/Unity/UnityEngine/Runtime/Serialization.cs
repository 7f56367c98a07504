// Stand-in for Unity: which fields and values Unity's serializer would keep, and their default instances.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        internal const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MaxDepth = 7;

        internal static bool IsEngineType(Type type)
        {
            return type.Assembly == typeof(Object).Assembly;
        }

        internal static bool IsSerializedField(FieldInfo field)
        {
            return !field.IsStatic && !field.IsInitOnly && !field.IsLiteral && !IsNonSerialized(field)
                && (field.IsPublic || field.IsDefined(typeof(SerializeField), false));
        }

        internal static bool IsNonSerialized(FieldInfo field)
        {
            return field.IsDefined(typeof(NonSerializedAttribute), false);
        }

        internal static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static bool IsObjectType(Type type)
        {
            return typeof(Object).IsAssignableFrom(type);
        }

        internal static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.IsGenericType && !IsObjectType(type)
                && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly
                && type.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static bool IsSerializableType(Type type)
        {
            // Any struct counts as serializable here. Unity serializes a custom struct only when
            // it is marked [Serializable].
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType || IsObjectType(type))
            {
                return true;
            }

            if (IsList(type))
            {
                // A list of lists, a list of arrays, and (below) an array of arrays all pass this
                // check. Unity serializes neither nested lists nor jagged arrays.
                return IsSerializableType(type.GetGenericArguments()[0]);
            }

            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
            }

            return IsSerializableClass(type);
        }

        internal static object DefaultValue(Type type, int depth)
        {
            if (type == typeof(string))
            {
                return "";
            }

            if (IsList(type))
            {
                return Activator.CreateInstance(type);
            }

            if (type.IsArray)
            {
                var element = type.GetElementType();
                // An array whose elements are UnityEngine.Object types stays null here. A scene or
                // prefab load in Unity gives such a field an empty array instead.
                return type.GetArrayRank() == 1 && !IsObjectType(element) ? Array.CreateInstance(element, 0) : null;
            }

            if (depth >= MaxDepth || !IsSerializableClass(type) || type.GetConstructor(Type.EmptyTypes) == null)
            {
                return null;
            }

            try
            {
                var instance = Activator.CreateInstance(type);
                FillDefaults(instance, depth + 1);
                return instance;
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static void FillDefaults(object target, int depth)
        {
            for (var t = target.GetType(); t != null && t != typeof(object) && !IsEngineType(t); t = t.BaseType)
            {
                foreach (var field in t.GetFields(DeclaredFields))
                {
                    if (!IsSerializedField(field) || field.FieldType.IsValueType || IsObjectType(field.FieldType) || field.GetValue(target) != null)
                    {
                        continue;
                    }

                    var value = DefaultValue(field.FieldType, depth);
                    if (value != null)
                    {
                        field.SetValue(target, value);
                    }
                }
            }
        }
    }
}
