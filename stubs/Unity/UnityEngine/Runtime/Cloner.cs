// Stand-in for Unity: Instantiate, cloning a hierarchy with its serialized values and remapping inner references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 10;

        internal static Object Instantiate(Object original)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var source = original as GameObject ?? (original as Component)?.gameObjectValue;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                // Every instance field without [NonSerialized] is copied here, including private
                // and readonly ones. Unity's Instantiate copies only serialized fields, so in
                // Unity the clone's other fields start as a new instance's would.
                CopyFields(original, copy, map, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CloneObject(source, null, map, pairs);
            root.nameValue = source.name + "(Clone)";
            foreach (var pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map, false);
            }

            World.roots.Add(root);
            if (World.CanAwake(root))
            {
                World.Activate(root);
            }

            return map[original];
        }

        private static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source.name, false);
            go.activeSelfValue = source.activeSelfValue;
            go.tag = source.tag;
            go.layer = source.layer;
            if (source.transformValue is RectTransform)
            {
                World.EnsureRectTransform(go);
            }

            var transform = go.transformValue;
            CopyFields(source.transformValue, transform, map, false);
            map[source] = go;
            map[source.transformValue] = transform;
            if (parent != null)
            {
                transform.parentValue = parent;
                parent.children.Add(transform);
            }

            foreach (var component in source.components)
            {
                if (component is Transform || component.destroyed)
                {
                    continue;
                }

                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.gameObjectValue = go;
                go.components.Add(copy);
                map[component] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(component, copy));
            }

            foreach (var child in source.transformValue.children)
            {
                CloneObject(child.gameObjectValue, transform, map, pairs);
            }

            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, bool engineRules)
        {
            for (var t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = engineRules || Serialization.IsEngineType(t);
                foreach (var field in t.GetFields(Serialization.DeclaredFields))
                {
                    if (field.IsStatic || field.IsLiteral || Serialization.IsNonSerialized(field))
                    {
                        continue;
                    }

                    if (!engine && (!Serialization.IsSerializedField(field) || !Serialization.IsSerializableType(field.FieldType)))
                    {
                        continue;
                    }

                    if (field.IsInitOnly && !engine)
                    {
                        continue;
                    }

                    field.SetValue(target, CopyValue(field.GetValue(source), map, 0));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }

            if (value is Object obj)
            {
                return map.TryGetValue(obj, out var mapped) ? mapped : obj;
            }

            var type = value.GetType();
            if (type.IsValueType || value is string)
            {
                return value;
            }

            if (value is UnityEventBase unityEvent)
            {
                return unityEvent.CloneFor(map);
            }

            if (depth >= MaxDepth)
            {
                return value;
            }

            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }

                return copy;
            }

            if (Serialization.IsList(type))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }

                return copy;
            }

            if (Serialization.IsSerializableClass(type) || type == typeof(AnimationCurve))
            {
                var copy = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map, Serialization.IsEngineType(type));
                return copy;
            }

            return value;
        }
    }
}
