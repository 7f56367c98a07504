// Stand-in for Unity: an animator controller, given by the host as a table of states, trigger moves, behaviours and events.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public const string AnyState = "Any State";

        internal readonly Dictionary<string, ControllerState> states = new Dictionary<string, ControllerState>();
        internal readonly List<ControllerMove> moves = new List<ControllerMove>();
        internal string defaultState;

        internal RuntimeAnimatorController()
        {
        }

        /// <summary>
        /// Unlike Unity, where controllers come from assets and have no public constructor, this
        /// one is built in code; the default state and every state named by the builder methods are
        /// added when first mentioned.
        /// </summary>
        public RuntimeAnimatorController(string defaultState)
        {
            this.defaultState = defaultState;
            StateNamed(defaultState);
        }

        public RuntimeAnimatorController State(string state, float length)
        {
            StateNamed(state).length = length;
            return this;
        }

        public RuntimeAnimatorController Move(string from, string trigger, string to)
        {
            if (from != AnyState)
            {
                StateNamed(from);
            }

            StateNamed(to);
            moves.Add(new ControllerMove(from, trigger, to));
            return this;
        }

        public RuntimeAnimatorController After(string state, float seconds, string to)
        {
            var entry = StateNamed(state);
            StateNamed(to);
            entry.exitAfter = seconds;
            entry.exitTo = to;
            return this;
        }

        public RuntimeAnimatorController Behaviour<T>(params string[] onStates) where T : StateMachineBehaviour
        {
            foreach (var state in onStates)
            {
                StateNamed(state).behaviours.Add(typeof(T));
            }

            return this;
        }

        public RuntimeAnimatorController Event(string state, string method, string argument = null, float time = 0f)
        {
            StateNamed(state).events.Add((time, method, argument));
            return this;
        }

        public RuntimeAnimatorController SetActive(string state, string path, bool active)
        {
            StateNamed(state).activations.Add(new KeyValuePair<string, bool>(path, active));
            return this;
        }

        internal ControllerState StateNamed(string state)
        {
            if (!states.TryGetValue(state, out var entry))
            {
                entry = new ControllerState(state);
                states.Add(state, entry);
            }

            return entry;
        }
    }
}
