// Stand-in for Unity: loads text assets from Engine.ResourcesPath, prefabs from the host's table, and placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".json", ".txt", ".bytes", ".xml", ".csv" };
        private static readonly Dictionary<(Type, string), Object> Placeholders = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        internal static Object Load(string path, Type type)
        {
            if (path == null)
            {
                return null;
            }

            if (type == typeof(TextAsset))
            {
                return LoadText(path);
            }

            if (type == typeof(GameObject))
            {
                return Builds.Template(path);
            }

            if (typeof(Component).IsAssignableFrom(type))
            {
                var template = Builds.Template(path);
                return template == null ? null : template.GetComponent(type);
            }

            if (type.IsAbstract || type == typeof(Object))
            {
                return null;
            }

            var key = (type, path);
            if (Placeholders.TryGetValue(key, out var cached) && !Object.IsNull(cached))
            {
                return cached;
            }

            // Any other type yields a placeholder named after the path's last part even when no
            // asset exists, unlike Unity, which returns null.
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = LastPart(path);
            Placeholders[key] = placeholder;
            return placeholder;
        }

        internal static void Reset()
        {
            Placeholders.Clear();
        }

        private static TextAsset LoadText(string path)
        {
            foreach (var extension in TextExtensions)
            {
                var file = Path.Combine(Engine.ResourcesPath ?? "", path + extension);
                if (File.Exists(file))
                {
                    return new TextAsset(LastPart(path), File.ReadAllBytes(file));
                }
            }

            return null;
        }

        private static string LastPart(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }
    }
}
