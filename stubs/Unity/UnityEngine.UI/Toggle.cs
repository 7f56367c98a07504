// Stand-in for Unity: a UI toggle; changing isOn invokes onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public ToggleEvent onValueChanged = new ToggleEvent();
        private bool isOnValue;

        public bool isOn
        {
            get { return isOnValue; }
            set
            {
                if (isOnValue == value)
                {
                    return;
                }

                isOnValue = value;
                // Unlike Unity, no checkmark graphic or toggle group is updated here; only the
                // listeners run.
                onValueChanged.Invoke(value);
            }
        }

        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }
}
