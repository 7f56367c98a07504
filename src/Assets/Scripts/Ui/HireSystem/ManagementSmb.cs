using System;

using System.Collections.Generic;
using UnityEngine;

namespace Idle.Ui
{
    /// <summary>
    /// State Machine Behaviour for sending state enter and exit events
    /// One SMB for all states and reusable to reduce duplicate code
    /// </summary>
    public class ManagementSmb : StateMachineBehaviour
    {
        List<string> stateNames = new List<string> { "Closed", "Open", "InitialClosed" };
        public Action<string> StateEntered;
        public Action<string> StateExit;

        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Invoking with no subscribers would throw, so the call is skipped.
            if (StateEntered != null)
            {
                // Find returns null for a state not named in stateNames, so handlers must accept
                // null.
                StateEntered(stateNames.Find(x => stateInfo.IsName(x)));
            }
        }
        
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (StateExit != null)
            {
                StateExit(stateNames.Find(x => stateInfo.IsName(x)));
            }
        }
    }
}
