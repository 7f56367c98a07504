// Stand-in for Unity: plays the host's controller table: triggers move between states, call the state behaviours and send the states' animation events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private RuntimeAnimatorController controller;
        private float speedValue = 1f;
        [NonSerialized] private readonly List<string> triggers = new List<string>();
        [NonSerialized] private Dictionary<string, List<StateMachineBehaviour>> behaviours;
        [NonSerialized] private string currentState;
        [NonSerialized] private float stateTime;
        [NonSerialized] private bool entered;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                behaviours = null;
                entered = false;
                currentState = null;
                triggers.Clear();
            }
        }

        public float speed
        {
            get { return speedValue; }
            set { speedValue = value; }
        }

        /// <summary>
        /// Any name is accepted, unlike Unity, which warns when the controller has no parameter of
        /// that name.
        /// </summary>
        public void SetTrigger(string name)
        {
            if (!triggers.Contains(name))
            {
                triggers.Add(name);
            }
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            var found = new List<T>();
            foreach (var list in Behaviours().Values)
            {
                foreach (var behaviour in list)
                {
                    if (behaviour is T match)
                    {
                        found.Add(match);
                    }
                }
            }

            return found.ToArray();
        }

        /// <summary>
        /// layerIndex is ignored and the one state machine is reported, unlike Unity, which reads
        /// the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var state = CurrentState();
            return state == null ? new AnimatorStateInfo(null, 0f, 0f) : new AnimatorStateInfo(state.name, state.length, stateTime);
        }

        internal override void EngineDisable()
        {
            if (!destroyed && gameObjectValue.activeInHierarchy)
            {
                return;
            }

            entered = false;
            currentState = null;
            stateTime = 0f;
            triggers.Clear();
        }

        internal void EngineUpdate(float deltaTime)
        {
            if (Object.IsNull(controller) || controller.defaultState == null)
            {
                return;
            }

            if (!entered)
            {
                entered = true;
                Enter(controller.defaultState);
            }
            else
            {
                var previousTime = stateTime;
                stateTime += deltaTime * speedValue;
                SendEvents(previousTime);
            }

            foreach (var move in controller.moves)
            {
                if ((move.from == RuntimeAnimatorController.AnyState || move.from == currentState) && triggers.Contains(move.trigger))
                {
                    triggers.Remove(move.trigger);
                    // The state switches at once with no blend, unlike Unity, whose transitions
                    // usually have a duration.
                    MoveTo(move.to);
                    return;
                }
            }

            var state = CurrentState();
            if (state != null && state.exitTo != null && state.exitAfter >= 0f && stateTime >= state.exitAfter)
            {
                MoveTo(state.exitTo);
            }
        }

        private ControllerState CurrentState()
        {
            if (Object.IsNull(controller) || currentState == null)
            {
                return null;
            }

            controller.states.TryGetValue(currentState, out var state);
            return state;
        }

        private void MoveTo(string state)
        {
            var info = GetCurrentAnimatorStateInfo(0);
            foreach (var behaviour in BehavioursOf(currentState))
            {
                try
                {
                    behaviour.OnStateExit(this, info, 0);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }

            Enter(state);
        }

        private void Enter(string state)
        {
            currentState = state;
            stateTime = 0f;
            var info = GetCurrentAnimatorStateInfo(0);
            foreach (var behaviour in BehavioursOf(state))
            {
                try
                {
                    behaviour.OnStateEnter(this, info, 0);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }

            var entry = CurrentState();
            if (entry == null)
            {
                return;
            }

            foreach (var activation in entry.activations)
            {
                gameObjectValue.transformValue.Find(activation.Key)?.gameObjectValue.SetActive(activation.Value);
            }

            SendEvents(-1f);
        }

        private void SendEvents(float previousTime)
        {
            var state = CurrentState();
            if (state == null)
            {
                return;
            }

            foreach (var animationEvent in state.events.ToArray())
            {
                // stateTime never wraps, so each event fires once per entry, unlike a looping clip
                // in Unity, which fires it every cycle.
                if (animationEvent.time > previousTime && animationEvent.time <= stateTime)
                {
                    SendEvent(animationEvent.method, animationEvent.argument);
                }
            }
        }

        private void SendEvent(string method, string argument)
        {
            bool received = false;
            foreach (var component in gameObjectValue.components.ToArray())
            {
                if (component is MonoBehaviour script && !script.destroyed)
                {
                    received |= Messages.SendEvent(script, method, argument);
                }
            }

            if (!received)
            {
                Debug.LogError("AnimationEvent '" + method + "' on animation state '" + currentState + "' of '" + name + "' has no receiver! Are you missing a component?");
            }
        }

        private List<StateMachineBehaviour> BehavioursOf(string state)
        {
            if (state != null && Behaviours().TryGetValue(state, out var list))
            {
                return new List<StateMachineBehaviour>(list);
            }

            return new List<StateMachineBehaviour>();
        }

        private Dictionary<string, List<StateMachineBehaviour>> Behaviours()
        {
            if (behaviours != null)
            {
                return behaviours;
            }

            behaviours = new Dictionary<string, List<StateMachineBehaviour>>();
            if (Object.IsNull(controller))
            {
                return behaviours;
            }

            foreach (var state in controller.states.Values)
            {
                var list = new List<StateMachineBehaviour>();
                foreach (var type in state.behaviours)
                {
                    list.Add((StateMachineBehaviour)ScriptableObject.CreateInstance(type));
                }

                behaviours[state.name] = list;
            }

            return behaviours;
        }
    }
}
