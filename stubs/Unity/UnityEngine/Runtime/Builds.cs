// Stand-in for Unity: scene loading and prefab templates, both declared by the host's tables.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Builds scenes and prefabs by running the host's builder actions from Engine.Scenes and
    /// Engine.Prefabs, in place of Unity's assets. A scene requested inside a frame waits in
    /// pendingScene until LoadPendingScene runs; otherwise it loads in a frame of its own. Loading
    /// destroys the roots not marked dontDestroy, runs the builder under a scene context, fills
    /// pending components, then activates the roots World.CanAwake allows. A builder that throws is
    /// logged and loading goes on.
    /// </summary>
    internal static class Builds
    {
        private static readonly List<BuildContext> Contexts = new List<BuildContext>();
        private static readonly Dictionary<string, GameObject> Templates = new Dictionary<string, GameObject>();
        private static readonly HashSet<string> BuildingTemplates = new HashSet<string>();
        private static int sceneDepth;
        private static string pendingScene;

        internal static string ActiveScene { get; private set; } = "";

        internal static string FirstScene { get; private set; }

        internal static BuildContext Context
        {
            get { return Contexts.Count > 0 ? Contexts[Contexts.Count - 1] : null; }
        }

        internal static bool Building
        {
            get { return Contexts.Count > 0; }
        }

        internal static bool Suspended
        {
            get { return sceneDepth > 0; }
        }

        internal static void RequestScene(string name)
        {
            if (World.InFrame)
            {
                pendingScene = name;
                return;
            }

            World.RunInFrame(() => LoadScene(name));
        }

        internal static bool LoadPendingScene()
        {
            if (pendingScene == null)
            {
                return false;
            }

            var name = pendingScene;
            pendingScene = null;
            LoadScene(name);
            return true;
        }

        private static void LoadScene(string name)
        {
            if (name == null || !Engine.Scenes.TryGetValue(name, out var builder) || builder == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }

            foreach (var root in World.roots.ToArray())
            {
                if (!root.dontDestroy)
                {
                    World.DestroyNow(root);
                }
            }

            World.FlushDestroys();
            ActiveScene = name;
            FirstScene = FirstScene ?? name;
            var context = new BuildContext(false);
            Contexts.Add(context);
            sceneDepth++;
            try
            {
                builder();
                FillPending(context, 0);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
            finally
            {
                sceneDepth--;
                Contexts.Remove(context);
            }

            foreach (var root in World.roots.ToArray())
            {
                if (World.CanAwake(root))
                {
                    World.Activate(root);
                }
            }
        }

        internal static void FillPending(BuildContext context, int from)
        {
            for (int i = from; i < context.pendingFill.Count; i++)
            {
                Filler.Fill(context.pendingFill[i], context);
            }
        }

        /// <summary>
        /// Builds each prefab once and caches its root, null included, so a missing or failing
        /// prefab is reported only the first time. A key that is still being built gives null, so a
        /// prefab that refers to itself gets null there.
        /// </summary>
        internal static GameObject Template(string key)
        {
            if (key == null)
            {
                return null;
            }

            if (Templates.TryGetValue(key, out var cached))
            {
                return cached;
            }

            if (BuildingTemplates.Contains(key) || !Engine.Prefabs.TryGetValue(key, out var builder) || builder == null)
            {
                return null;
            }

            var context = new BuildContext(true);
            Contexts.Add(context);
            BuildingTemplates.Add(key);
            GameObject root = null;
            try
            {
                builder();
                foreach (var go in context.objects)
                {
                    if (go.transformValue.parentValue == null && !go.destroyed)
                    {
                        if (root == null)
                        {
                            root = go;
                        }
                        else
                        {
                            Debug.LogWarning("Prefab '" + key + "' declares more than one root; only '" + root.name + "' is used.");
                        }
                    }
                }

                Templates[key] = root;
                FillPending(context, 0);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
            finally
            {
                BuildingTemplates.Remove(key);
                Contexts.Remove(context);
            }

            if (root == null)
            {
                Debug.LogError("Prefab '" + key + "' declares no object.");
            }

            Templates[key] = root;
            return root;
        }

        internal static GameObject Declare(string path, Type[] components)
        {
            var context = Context;
            GameObject current = null;
            foreach (var part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                GameObject next = null;
                if (current == null)
                {
                    var candidates = context != null ? context.objects : World.roots;
                    foreach (var go in candidates)
                    {
                        if (go.name == part && go.transformValue.parentValue == null && !go.destroyed)
                        {
                            next = go;
                            break;
                        }
                    }

                    if (next == null)
                    {
                        next = new GameObject(part);
                    }
                }
                else
                {
                    next = current.transformValue.Find(part)?.gameObjectValue ?? World.CreateChild(current, part, false);
                }

                if (context != null && !context.declared.Contains(next))
                {
                    context.declared.Add(next);
                }

                current = next;
            }

            if (current == null)
            {
                throw new ArgumentException("Empty object path", nameof(path));
            }

            foreach (var type in components)
            {
                bool present = false;
                foreach (var component in current.components)
                {
                    present |= component.GetType() == type;
                }

                if (!present)
                {
                    World.AddComponent(current, type);
                }
            }

            return current;
        }

        internal static void Fill(GameObject go)
        {
            var context = Context;
            if (context == null)
            {
                foreach (var component in go.components.ToArray())
                {
                    Filler.Fill(component, null);
                }

                return;
            }

            int from = context.pendingFill.Count;
            foreach (var component in go.components.ToArray())
            {
                Filler.Fill(component, context);
            }

            FillPending(context, from);
        }

        internal static void Reset()
        {
            foreach (var template in Templates.Values)
            {
                if (template != null)
                {
                    foreach (var go in World.Subtree(template))
                    {
                        go.destroyed = true;
                    }
                }
            }

            Templates.Clear();
            BuildingTemplates.Clear();
            Contexts.Clear();
            sceneDepth = 0;
            pendingScene = null;
            ActiveScene = "";
            FirstScene = null;
        }
    }
}
