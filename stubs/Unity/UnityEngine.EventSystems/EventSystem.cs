// Stand-in for Unity: the UI event system; current is the last one enabled.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> Enabled = new List<EventSystem>();

        public static EventSystem current
        {
            get { return Enabled.Count > 0 ? Enabled[Enabled.Count - 1] : null; }
        }

        /// <summary>
        /// Always false here; Unity reports whether the pointer is over a raycast-target UI object.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }

        internal override void EngineEnable()
        {
            Enabled.Remove(this);
            Enabled.Add(this);
        }

        internal override void EngineDisable()
        {
            Enabled.Remove(this);
        }

        internal static void ResetAll()
        {
            Enabled.Clear();
        }
    }
}
