// Stand-in for Unity: fills null serialized references as a scene or prefab file would.
using System;
using System.Reflection;

namespace UnityEngine
{
    internal static class Filler
    {
        internal static void Fill(Component component, BuildContext context)
        {
            if (Object.IsNull(component))
            {
                return;
            }

            var go = component.gameObjectValue;
            bool inScene = context != null && !context.isPrefab && !go.isTemplate;
            for (var t = component.GetType(); t != null && !Serialization.IsEngineType(t); t = t.BaseType)
            {
                foreach (var field in t.GetFields(Serialization.DeclaredFields))
                {
                    if (!Serialization.IsSerializedField(field) || field.FieldType.IsValueType || field.FieldType.ContainsGenericParameters)
                    {
                        continue;
                    }

                    if (!ReferenceEquals(field.GetValue(component), null))
                    {
                        continue;
                    }

                    var value = ValueFor(component, field, inScene ? context : null);
                    if (value != null)
                    {
                        field.SetValue(component, value);
                    }
                }
            }
        }

        private static object ValueFor(Component component, FieldInfo field, BuildContext scene)
        {
            var type = field.FieldType;
            if (Serialization.IsList(type))
            {
                return Activator.CreateInstance(type);
            }

            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                return Reference(component, field, scene);
            }

            if (Serialization.IsObjectType(type))
            {
                return null;
            }

            return Serialization.DefaultValue(type, 0);
        }

        private static object Reference(Component component, FieldInfo field, BuildContext scene)
        {
            var go = component.gameObjectValue;
            var type = field.FieldType;
            string name = field.Name;
            bool byName = type == typeof(GameObject) || type == typeof(Transform) || type == typeof(RectTransform);
            bool part = !byName && IsPart(type);

            var template = Builds.Template(field.DeclaringType.Name + "." + name);
            if (template == null && component.GetType() != field.DeclaringType)
            {
                template = Builds.Template(component.GetType().Name + "." + name);
            }

            if (template != null)
            {
                return Pick(template, type);
            }

            var child = ChildNamed(go, name);
            if (child != null)
            {
                return Pick(child, type);
            }

            if (scene != null && !part)
            {
                foreach (var declared in scene.declared)
                {
                    if (!declared.destroyed && (byName ? declared.name == name : declared.GetComponent(type) != null))
                    {
                        return Pick(declared, type);
                    }
                }
            }

            if (part)
            {
                var own = go.GetComponent(type);
                if (own != null && FieldsOfType(component, type) == 1)
                {
                    return own;
                }
            }
            else if (!byName)
            {
                for (var t = go.transformValue; t != null; t = t.parentValue)
                {
                    var carried = t.gameObjectValue.GetComponent(type);
                    if (carried != null)
                    {
                        return carried;
                    }
                }
            }

            if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
            {
                return null;
            }

            // When no template, child, scene object or carrier supplies the reference, a new child
            // named after the field is created and given the component. Unity never creates
            // objects to fill a serialized field; it leaves the field null.
            var created = World.CreateChild(go, name, type == typeof(RectTransform));
            return Pick(created, type);
        }

        private static bool IsPart(Type type)
        {
            if (typeof(UI.Graphic).IsAssignableFrom(type) || typeof(UI.Selectable).IsAssignableFrom(type))
            {
                return true;
            }

            return Serialization.IsEngineType(type) && type != typeof(Canvas) && type != typeof(Camera) && !typeof(EventSystems.EventSystem).IsAssignableFrom(type);
        }

        private static int FieldsOfType(Component component, Type type)
        {
            int count = 0;
            for (var t = component.GetType(); t != null && !Serialization.IsEngineType(t); t = t.BaseType)
            {
                foreach (var field in t.GetFields(Serialization.DeclaredFields))
                {
                    if (field.FieldType == type && Serialization.IsSerializedField(field))
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        private static object Pick(GameObject go, Type type)
        {
            if (type == typeof(GameObject))
            {
                return go;
            }

            if (type == typeof(RectTransform))
            {
                return World.EnsureRectTransform(go);
            }

            if (type == typeof(Transform))
            {
                return go.transformValue;
            }

            return go.GetComponent(type) ?? World.AddComponent(go, type);
        }

        private static GameObject ChildNamed(GameObject go, string name)
        {
            foreach (var child in go.transformValue.children)
            {
                if (child.gameObjectValue.name == name)
                {
                    return child.gameObjectValue;
                }
            }

            return null;
        }
    }
}
