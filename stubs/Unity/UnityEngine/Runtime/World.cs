// Stand-in for Unity: the live hierarchy, component lifecycle, messages per frame and destruction.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Object> DestroyQueue = new List<Object>();
        private static int frameDepth;

        internal static void Register(GameObject go)
        {
            var context = Builds.Context;
            if (context != null)
            {
                context.objects.Add(go);
                go.isTemplate = context.isPrefab;
            }

            if (!go.isTemplate)
            {
                roots.Add(go);
            }
        }

        internal static IEnumerable<GameObject> Walk()
        {
            foreach (var root in OrderedRoots())
            {
                foreach (var go in WalkFrom(root))
                {
                    yield return go;
                }
            }
        }

        internal static List<GameObject> Hierarchy()
        {
            return new List<GameObject>(Walk());
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            return new List<GameObject>(WalkFrom(root));
        }

        private static IEnumerable<GameObject> WalkFrom(GameObject go)
        {
            yield return go;
            foreach (var child in go.transformValue.children)
            {
                foreach (var descendant in WalkFrom(child.gameObjectValue))
                {
                    yield return descendant;
                }
            }
        }

        private static List<GameObject> OrderedRoots()
        {
            var ordered = new List<GameObject>(roots.Count);
            foreach (var root in roots)
            {
                if (!root.dontDestroy)
                {
                    ordered.Add(root);
                }
            }

            foreach (var root in roots)
            {
                if (root.dontDestroy)
                {
                    ordered.Add(root);
                }
            }

            return ordered;
        }

        internal static bool CollectInChildren<T>(GameObject go, bool includeInactive, bool firstOnly, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return false;
            }

            foreach (var component in go.components)
            {
                if (!component.destroyed && component is T match)
                {
                    found.Add(match);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }

            foreach (var child in go.transformValue.children)
            {
                if (CollectInChildren(child.gameObjectValue, includeInactive, firstOnly, found))
                {
                    return true;
                }
            }

            return false;
        }

        internal static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            bool fromRoot = name[0] == '/';
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (var go in Walk())
            {
                if (go.name != first || (fromRoot && go.transformValue.parentValue != null) || !go.activeInHierarchy)
                {
                    continue;
                }

                var found = rest == null ? go : go.transformValue.Find(rest)?.gameObjectValue;
                if (found != null && found.activeInHierarchy)
                {
                    return found;
                }
            }

            return null;
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (var go in Walk())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }

                if (type == typeof(GameObject))
                {
                    return go;
                }

                foreach (var component in go.components)
                {
                    if (!component.destroyed && type.IsInstanceOfType(component))
                    {
                        return component;
                    }
                }
            }

            return null;
        }

        internal static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in Walk())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }

                if (go is T self)
                {
                    found.Add(self);
                }

                foreach (var component in go.components)
                {
                    if (!component.destroyed && component is T match)
                    {
                        found.Add(match);
                    }
                }
            }

            return found.ToArray();
        }

        internal static void SetParent(Transform transform, Transform parent, bool worldPositionStays)
        {
            if (Object.IsNull(parent))
            {
                parent = null;
            }

            if (ReferenceEquals(transform.parentValue, parent))
            {
                return;
            }

            var go = transform.gameObjectValue;
            for (var p = parent; p != null; p = p.parentValue)
            {
                if (ReferenceEquals(p, transform))
                {
                    Debug.LogError("Can't make '" + go.name + "' a child of its own child '" + parent.name + "'.");
                    return;
                }
            }

            if (parent != null && parent.gameObjectValue.isTemplate != go.isTemplate)
            {
                Debug.LogError("Setting the parent of a transform which resides in a Prefab Asset is disabled to prevent data corruption (GameObject: '" + go.name + "').");
                return;
            }

            var worldPosition = transform.position;
            var worldScale = transform.lossyScale;
            var worldEuler = transform.eulerAngles;
            bool wasActive = go.activeInHierarchy;
            bool keptAcrossLoads = RootOf(go).dontDestroy;
            if (transform.parentValue != null)
            {
                transform.parentValue.children.Remove(transform);
            }
            else
            {
                roots.Remove(go);
            }

            transform.parentValue = parent;
            if (parent != null)
            {
                parent.children.Add(transform);
                go.dontDestroy = false;
            }
            else if (!go.isTemplate)
            {
                roots.Add(go);
                go.dontDestroy = keptAcrossLoads;
            }

            if (worldPositionStays)
            {
                transform.position = worldPosition;
                transform.localScale = parent == null ? worldScale : Transform.Divide(worldScale, parent.lossyScale);
                transform.eulerAngles = worldEuler;
            }

            bool nowActive = go.activeInHierarchy;
            if (wasActive != nowActive)
            {
                ActiveChanged(go, nowActive);
            }
        }

        internal static GameObject RootOf(GameObject go)
        {
            var t = go.transformValue;
            while (t.parentValue != null)
            {
                t = t.parentValue;
            }

            return t.gameObjectValue;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObjectValue;
            if (Object.IsNull(go) || go.isTemplate)
            {
                return;
            }

            if (go.transformValue.parentValue != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }

            go.dontDestroy = true;
        }

        internal static GameObject CreateChild(GameObject parent, string name, bool rect)
        {
            var child = new GameObject(name, parent.isTemplate);
            var context = Builds.Context;
            if (context != null && context.isPrefab == child.isTemplate)
            {
                context.objects.Add(child);
            }

            if (!child.isTemplate)
            {
                roots.Add(child);
            }

            child.transformValue.SetParent(parent.transformValue, false);
            if (rect || parent.transformValue is RectTransform)
            {
                EnsureRectTransform(child);
            }

            return child;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.FullName) + " on '" + go.name + "'.");
                return null;
            }

            if (type == typeof(RectTransform))
            {
                return EnsureRectTransform(go);
            }

            if (typeof(Transform).IsAssignableFrom(type))
            {
                Debug.LogError("Can't add component 'Transform' to " + go.name + " because such a component is already added to the game object!");
                return null;
            }

            foreach (RequireComponent requirement in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var required in requirement.Types)
                {
                    if (go.GetComponent(required) == null)
                    {
                        AddComponent(go, required);
                    }
                }
            }

            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && go.GetComponent(type) != null)
            {
                Debug.LogError("Can't add component '" + type.Name + "' to " + go.name + " because such a component is already added to the game object!");
                return null;
            }

            if (NeedsRectTransform(type))
            {
                EnsureRectTransform(go);
            }

            Component component;
            try
            {
                component = (Component)Activator.CreateInstance(type, true);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception.InnerException ?? exception);
                return null;
            }

            component.gameObjectValue = go;
            go.components.Add(component);
            var context = Builds.Context;
            if (context != null)
            {
                context.pendingFill.Add(component);
            }
            else
            {
                // Outside a build, null GameObject and Component fields are filled at once, which
                // can create child objects. Unity's AddComponent leaves such reference fields
                // null.
                Filler.Fill(component, null);
            }

            if (CanAwake(go))
            {
                Wake(component);
            }

            return component;
        }

        private static bool NeedsRectTransform(Type type)
        {
            return (typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) && !typeof(EventSystems.EventSystem).IsAssignableFrom(type))
                || typeof(Canvas).IsAssignableFrom(type);
        }

        internal static RectTransform EnsureRectTransform(GameObject go)
        {
            var old = go.transformValue;
            if (old is RectTransform existing)
            {
                return existing;
            }

            var rect = new RectTransform();
            rect.gameObjectValue = go;
            rect.parentValue = old.parentValue;
            rect.localPosition = old.localPosition;
            rect.localScale = old.localScale;
            rect.localEulerAngles = old.localEulerAngles;
            rect.children.AddRange(old.children);
            foreach (var child in rect.children)
            {
                child.parentValue = rect;
            }

            if (old.parentValue != null)
            {
                var siblings = old.parentValue.children;
                siblings[siblings.IndexOf(old)] = rect;
            }

            go.components[go.components.IndexOf(old)] = rect;
            go.transformValue = rect;
            old.children.Clear();
            old.destroyed = true;
            return rect;
        }

        internal static bool CanAwake(GameObject go)
        {
            return !go.isTemplate && !go.destroyed && !Builds.Suspended && go.activeInHierarchy;
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.isTemplate || go.destroyed)
            {
                return;
            }

            if (active)
            {
                Activate(go);
            }
            else
            {
                Deactivate(go);
            }
        }

        internal static void Activate(GameObject root)
        {
            foreach (var go in Subtree(root))
            {
                foreach (var component in go.components.ToArray())
                {
                    if (!CanAwake(go))
                    {
                        break;
                    }

                    Wake(component);
                }
            }
        }

        internal static void Wake(Component component)
        {
            if (component.destroyed)
            {
                return;
            }

            if (!component.awoken)
            {
                component.awoken = true;
                if (component is MonoBehaviour behaviour)
                {
                    Messages.Send(behaviour, "Awake");
                }
            }

            if (component is Behaviour enabledBehaviour)
            {
                Enable(enabledBehaviour);
            }
        }

        internal static void Enable(Behaviour behaviour)
        {
            if (behaviour.destroyed || behaviour.enableNotified || !behaviour.enabled || !behaviour.awoken || !CanAwake(behaviour.gameObjectValue))
            {
                return;
            }

            behaviour.enableNotified = true;
            behaviour.EngineEnable();
            if (behaviour is MonoBehaviour script)
            {
                Messages.Send(script, "OnEnable");
            }
        }

        internal static void Disable(Behaviour behaviour)
        {
            if (!behaviour.enableNotified)
            {
                return;
            }

            behaviour.enableNotified = false;
            behaviour.EngineDisable();
            if (behaviour is MonoBehaviour script)
            {
                Messages.Send(script, "OnDisable");
            }
        }

        private static void Deactivate(GameObject root)
        {
            foreach (var go in Subtree(root))
            {
                foreach (var component in go.components.ToArray())
                {
                    if (component is Behaviour behaviour)
                    {
                        Disable(behaviour);
                    }

                    if (component is MonoBehaviour script)
                    {
                        Coroutines.StopAll(script);
                    }
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }

            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }

            var owner = obj as GameObject ?? (obj as Component)?.gameObjectValue;
            if (owner != null && owner.isTemplate)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }

            if (owner != null && owner.pendingDestroy)
            {
                return;
            }

            if (obj is GameObject go)
            {
                go.pendingDestroy = true;
            }

            if (!DestroyQueue.Contains(obj))
            {
                DestroyQueue.Add(obj);
            }

            // Called outside RunInFrame, the destroy takes effect at once. Unity's Destroy is
            // always delayed until after the current Update loop.
            if (frameDepth == 0)
            {
                FlushDestroys();
            }
        }

        internal static void FlushDestroys()
        {
            for (int round = 0; DestroyQueue.Count > 0 && round < 1000; round++)
            {
                var batch = DestroyQueue.ToArray();
                DestroyQueue.Clear();
                foreach (var obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }

            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Component component)
            {
                DestroyComponent(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            root.pendingDestroy = true;
            var objects = Subtree(root);
            foreach (var go in objects)
            {
                foreach (var component in go.components.ToArray())
                {
                    if (component is Behaviour behaviour)
                    {
                        Disable(behaviour);
                    }
                }
            }

            foreach (var go in objects)
            {
                foreach (var component in go.components.ToArray())
                {
                    if (component is MonoBehaviour script)
                    {
                        Coroutines.StopAll(script);
                        if (script.awoken && !script.destroyed)
                        {
                            Messages.Send(script, "OnDestroy");
                        }
                    }
                }
            }

            var transform = root.transformValue;
            if (transform.parentValue != null)
            {
                transform.parentValue.children.Remove(transform);
                transform.parentValue = null;
            }
            else
            {
                roots.Remove(root);
            }

            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var component in go.components)
                {
                    component.destroyed = true;
                }
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component is Behaviour behaviour)
            {
                Disable(behaviour);
            }

            if (component is MonoBehaviour script)
            {
                Coroutines.StopAll(script);
                if (script.awoken)
                {
                    Messages.Send(script, "OnDestroy");
                }
            }

            component.gameObjectValue.components.Remove(component);
            component.destroyed = true;
        }

        internal static bool InFrame
        {
            get { return frameDepth > 0; }
        }

        internal static void RunInFrame(Action action)
        {
            frameDepth++;
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
            finally
            {
                frameDepth--;
            }

            if (frameDepth == 0)
            {
                EndOfFrame();
            }
        }

        private static void EndOfFrame()
        {
            frameDepth++;
            try
            {
                for (int round = 0; round < 100; round++)
                {
                    FlushDestroys();
                    if (!Builds.LoadPendingScene())
                    {
                        break;
                    }
                }

                FlushDestroys();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
            finally
            {
                frameDepth--;
            }
        }

        internal static void RunStarts()
        {
            foreach (var go in Hierarchy())
            {
                foreach (var component in go.components.ToArray())
                {
                    if (component is MonoBehaviour script && !script.started && script.awoken && script.enableNotified && !script.destroyed)
                    {
                        script.started = true;
                        Messages.Start(script);
                    }
                }
            }
        }

        internal static void SendToRunning(string message)
        {
            foreach (var go in Hierarchy())
            {
                if (go.pendingDestroy)
                {
                    continue;
                }

                foreach (var component in go.components.ToArray())
                {
                    if (component is MonoBehaviour script && script.started && script.enableNotified && !script.destroyed)
                    {
                        Messages.Send(script, message);
                    }
                }
            }
        }

        internal static void UpdateAnimators(float deltaTime)
        {
            foreach (var go in Hierarchy())
            {
                foreach (var component in go.components.ToArray())
                {
                    if (component is Animator animator && animator.enableNotified && !animator.destroyed)
                    {
                        animator.EngineUpdate(deltaTime);
                    }
                }
            }
        }

        internal static void Broadcast(string message, object argument)
        {
            foreach (var go in Hierarchy())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }

                foreach (var component in go.components.ToArray())
                {
                    if (component is MonoBehaviour script && script.enableNotified && !script.destroyed)
                    {
                        if (argument == null)
                        {
                            Messages.Send(script, message);
                        }
                        else
                        {
                            Messages.Send(script, message, argument);
                        }
                    }
                }
            }
        }

        internal static void Reset()
        {
            frameDepth++;
            try
            {
                foreach (var root in roots.ToArray())
                {
                    DestroyNow(root);
                }

                FlushDestroys();
            }
            finally
            {
                frameDepth = 0;
            }

            roots.Clear();
            DestroyQueue.Clear();
        }
    }
}
