// Stand-in for Unity: the states and trigger moves inside a RuntimeAnimatorController.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Has no public Unity counterpart; holds one state's behaviours, timed events, activations,
    /// length and exit settings.
    /// </summary>
    internal sealed class ControllerState
    {
        internal readonly string name;
        internal readonly List<Type> behaviours = new List<Type>();
        internal readonly List<(float time, string method, string argument)> events = new List<(float time, string method, string argument)>();
        internal readonly List<KeyValuePair<string, bool>> activations = new List<KeyValuePair<string, bool>>();
        internal float length = 1f;
        internal float exitAfter = -1f;
        internal string exitTo;

        internal ControllerState(string name)
        {
            this.name = name;
        }
    }

    internal sealed class ControllerMove
    {
        internal readonly string from;
        internal readonly string trigger;
        internal readonly string to;

        internal ControllerMove(string from, string trigger, string to)
        {
            this.from = from;
            this.trigger = trigger;
            this.to = to;
        }
    }
}
