// Stand-in for Unity: an event without arguments, such as Button.onClick.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void Invoke()
        {
            foreach (var call in Calls())
            {
                ((UnityAction)call)();
            }
        }
    }
}
