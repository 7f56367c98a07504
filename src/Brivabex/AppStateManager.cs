/*
 * Finite state machine over IAppState objects: transitions map a (state, trigger) pair to the next
 * state, Trigger follows them, and Update forwards each frame to the current state. EntryState is
 * entered on Start if nothing is current yet.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brivabex
{
    public class AppStateManager : MonoGod, IAppStateManager
    {
        private readonly Dictionary<(IAppState, string), IAppState> transitions = new Dictionary<(IAppState, string), IAppState>();
        private IAppState current;

        public IAppState EntryState { get; set; }

        public void AddTransition(IAppState from, string trigger, IAppState to)
        {
            // Adding the same pair again replaces the earlier target.
            transitions[(from, trigger)] = to;
        }

        public void Trigger(string trigger)
        {
            // Before any state is entered current is null, so only transitions added with a null
            // from-state match.
            if (!transitions.TryGetValue((current, trigger), out var next))
            {
                Debug.LogError("No transition " + trigger + " from " + current);
                return;
            }

            Switch(next);
        }

        protected override void StartMe()
        {
            if (current == null && EntryState != null)
            {
                Switch(EntryState);
            }
        }

        private void Update()
        {
            current?.UpdateLoop();
        }

        private void Switch(IAppState next)
        {
            // Exit runs before current changes and Enter after it, so the old state is still
            // current during its Exit.
            current?.Exit();
            current = next;
            current.Enter();
        }
    }
}
