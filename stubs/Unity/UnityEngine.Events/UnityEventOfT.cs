// Stand-in for Unity: an event with one argument, such as Toggle.onValueChanged.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (var call in Calls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
