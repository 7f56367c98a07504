// Stand-in for Unity: touch and mouse polling, fed by the host through Engine.Swipe and Engine.Tap.
using System;

namespace UnityEngine
{
    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;

        public static int touchCount
        {
            get { return ScriptedInput.Current.touches.Length; }
        }

        public static Vector3 mousePosition
        {
            get { return ScriptedInput.Current.mousePosition; }
        }

        public static Touch GetTouch(int index)
        {
            var touches = ScriptedInput.Current.touches;
            if (index < 0 || index >= touches.Length)
            {
                throw new ArgumentException("Index out of bounds.");
            }

            return touches[index];
        }

        public static bool GetMouseButtonUp(int button)
        {
            // Only button 0 reports a release; Unity reports the other mouse buttons too.
            return button == 0 && ScriptedInput.Current.mouseUp;
        }
    }
}
