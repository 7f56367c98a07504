// Stand-in for Unity: the host's side of the engine: scene and prefab tables, frames, input and the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Lets a host drive the engine, which no public Unity class does. The host fills Scenes and
    /// Prefabs with builder actions, steps frames with Step, scripts input through Swipe, Tap and
    /// Click, and reads the visible UI through Look. Step runs one frame in this order: time,
    /// scripted input, pending Start calls, Update, coroutines, animators, then LateUpdate. Reset
    /// clears the stub's tables, log and settings between runs.
    /// </summary>
    public static class Engine
    {
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Dictionary<string, Action> Scenes { get; } = new Dictionary<string, Action>();

        public static Dictionary<string, Action> Prefabs { get; } = new Dictionary<string, Action>();

        public static IReadOnlyList<string> Errors
        {
            get { return EngineLog.Errors; }
        }

        public static bool QuitRequested { get; set; }

        public static string ActiveScene
        {
            get { return Builds.ActiveScene; }
        }

        public static bool InputPending
        {
            get { return ScriptedInput.Pending; }
        }

        public static GameObject Declare(string path, params Type[] components)
        {
            return Builds.Declare(path, components);
        }

        public static void Fill(GameObject gameObject)
        {
            Builds.Fill(gameObject);
        }

        public static void Set(object target, string field, object value)
        {
            var info = FieldOf(target, field);
            // Converts IConvertible values to the field's type, so an int 3 set on a float field
            // is stored as 3f.
            if (value != null && !info.FieldType.IsInstanceOfType(value) && value is IConvertible && typeof(IConvertible).IsAssignableFrom(info.FieldType))
            {
                value = Convert.ChangeType(value, info.FieldType, CultureInfo.InvariantCulture);
            }

            info.SetValue(target, value);
        }

        public static T Get<T>(object target, string field)
        {
            return (T)FieldOf(target, field).GetValue(target);
        }

        public static void Step(float deltaTime)
        {
            World.RunInFrame(() =>
            {
                Time.Advance(deltaTime);
                ScriptedInput.Apply();
                World.RunStarts();
                World.SendToRunning("Update");
                Coroutines.Tick();
                World.UpdateAnimators(Time.deltaTime);
                World.SendToRunning("LateUpdate");
            });
        }

        public static void Pause(bool paused)
        {
            World.RunInFrame(() => World.Broadcast("OnApplicationPause", paused));
        }

        public static void Quit()
        {
            World.RunInFrame(() => World.Broadcast("OnApplicationQuit", null));
        }

        public static void Swipe(float dx)
        {
            ScriptedInput.Swipe(dx);
        }

        public static bool Tap(string name)
        {
            GameObject target = null;
            // Keeps the last match in walk order, not the first.
            foreach (var go in World.Walk())
            {
                if (Named(go, name) && go.activeInHierarchy && HasEnabledCollider(go))
                {
                    target = go;
                }
            }

            if (target == null)
            {
                return false;
            }

            var camera = Camera.main;
            var point = camera != null
                ? camera.WorldToScreenPoint(target.transformValue.position)
                : new Vector3(ScriptedInput.ScreenWidth / 2f, ScriptedInput.ScreenHeight / 2f, 0f);
            ScriptedInput.Tap(target, point);
            return true;
        }

        public static ClickResult Click(string name)
        {
            Selectable target = null;
            foreach (var go in World.Walk())
            {
                if (!Named(go, name) || !go.activeInHierarchy || Hidden(go))
                {
                    continue;
                }

                foreach (var component in go.components)
                {
                    if ((component is Button || component is Toggle) && ((Selectable)component).IsActiveAndEnabled)
                    {
                        target = (Selectable)component;
                    }
                }
            }

            if (target == null)
            {
                return ClickResult.NotFound;
            }

            if (!target.interactable)
            {
                return ClickResult.NotInteractable;
            }

            World.RunInFrame(() =>
            {
                if (target is Button button)
                {
                    button.OnPointerClick(new PointerEventData(EventSystem.current));
                }
                else
                {
                    var toggle = (Toggle)target;
                    toggle.isOn = !toggle.isOn;
                }
            });
            return ClickResult.Clicked;
        }

        public static IEnumerable<string> Look()
        {
            var lines = new List<string>();
            foreach (var go in World.Hierarchy())
            {
                if (!go.activeInHierarchy || Hidden(go))
                {
                    continue;
                }

                string path = PathOf(go);
                foreach (var component in go.components)
                {
                    switch (component)
                    {
                        case TMP_Text text when text.enabled && !string.IsNullOrEmpty(text.text):
                            lines.Add(path + ": " + OneLine(text.text));
                            break;
                        case InputField input when input.enabled:
                            lines.Add(path + " [input]: " + OneLine(input.text));
                            break;
                        case Toggle toggle when toggle.enabled:
                            lines.Add(path + (toggle.isOn ? " [on]" : " [off]"));
                            break;
                        case Button button when button.enabled:
                            lines.Add(path + (button.interactable ? " [button]" : " [button, disabled]"));
                            break;
                    }
                }
            }

            return lines;
        }

        public static void Reset()
        {
            World.Reset();
            Builds.Reset();
            Coroutines.Reset();
            ScriptedInput.Reset();
            EventSystem.ResetAll();
            Time.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Scenes.Clear();
            Prefabs.Clear();
            EngineLog.Errors.Clear();
            QuitRequested = false;
            Application.targetFrameRate = -1;
            Input.multiTouchEnabled = true;
        }

        private static FieldInfo FieldOf(object target, string field)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, AnyInstance | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    return info;
                }
            }

            throw new ArgumentException("No field '" + field + "' on " + target.GetType().FullName, nameof(field));
        }

        private static bool HasEnabledCollider(GameObject go)
        {
            foreach (var component in go.components)
            {
                if (component is Collider2D collider && collider.enabled && !collider.destroyed)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool Hidden(GameObject go)
        {
            for (var t = go.transformValue; t != null; t = t.parentValue)
            {
                foreach (var component in t.gameObjectValue.components)
                {
                    if (component is Canvas canvas && !canvas.enabled)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private static bool Named(GameObject go, string name)
        {
            // Matches either the bare name or a trailing part of the slash path from PathOf. With
            // a root Menu holding two children named Play, "Menu/Play#2" or "Play#2" finds the
            // second child, while "Play" matches both by name.
            return go.name == name || ("/" + PathOf(go)).EndsWith("/" + name, StringComparison.Ordinal);
        }

        private static string PathOf(GameObject go)
        {
            string path = NameOf(go.transformValue);
            for (var t = go.transformValue.parentValue; t != null; t = t.parentValue)
            {
                path = NameOf(t) + "/" + path;
            }

            return path;
        }

        private static string NameOf(Transform transform)
        {
            var name = transform.gameObjectValue.name;
            if (transform.parentValue == null)
            {
                return name;
            }

            int same = 0;
            int index = 0;
            foreach (var sibling in transform.parentValue.children)
            {
                if (sibling.gameObjectValue.name == name)
                {
                    same++;
                    if (sibling == transform)
                    {
                        index = same;
                    }
                }
            }

            return same > 1 ? name + "#" + index : name;
        }

        private static string OneLine(string text)
        {
            return text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        }
    }
}
