/*
 * Builds tutorial actions from an ActionType and a list of string parameters, handing each action
 * the serialized Tools reference. Parameters are positional and parsed here, with int.Parse and
 * bool.Parse turning text into numbers and flags. A type with no branch ends in
 * NotSupportedException.
 */
using Brivabex;
using UnityEngine;

namespace Idle.Tutorial
{
    public class ActionFactory : MonoGod
    {
        /// <summary>
        /// Shared by every action created here; it is assigned in the inspector.
        /// </summary>
        [SerializeField] private Tools tools;

        public CustomAction Create(ActionType actionType, params string[] param)
        {
            // Checks run in sequence and the first match returns, so each type maps to exactly one
            // action class.
            if (actionType == ActionType.ShowSwipeAnim)
            {
                return new ShowSwipeAnim(tools);
            }

            if (actionType == ActionType.StopFighting)
            {
                return new StopFighting(tools);
            }

            if (actionType == ActionType.StartFighting)
            {
                return new StartFighting(tools);
            }

            if (actionType == ActionType.ShowArrowOnButton)
            {
                // Needs two parameters, a name and an integer text such as "2"; fewer throws
                // IndexOutOfRangeException, and non-numeric text throws FormatException.
                return new ShowArrowOnButton(param[0], int.Parse(param[1]), tools);
            }

            if (actionType == ActionType.HideArrow)
            {
                return new HideArrow(tools);
            }

            if (actionType == ActionType.ShowObject)
            {
                return new ShowObject(param[0], tools);
            }

            if (actionType == ActionType.HideObject)
            {
                return new HideObject(param[0], tools);
            }
            if (actionType == ActionType.ShowDialog)
            {
                // Takes four parameters in order; the third must read true or false, matched
                // without regard to case, so "True" is accepted.
                return new ShowDialog(param[0], param[1], bool.Parse(param[2]), param[3], tools);
            }
            if (actionType == ActionType.HideDialog)
            {
                return new HideDialog(tools);
            }

            if (actionType == ActionType.HideSwipeAnim)
            {
                return new HideSwipeAnim(tools);
            }

            if (actionType == ActionType.CloseHireManagement)
            {
                return new CloseHireManagement(tools);
            }

            if (actionType == ActionType.EnableButton)
            {
                return new EnableButton(param[0], tools);
            }

            if (actionType == ActionType.DisableButton)
            {
                return new DisableButton(param[0], tools);
            }

            if (actionType == ActionType.ShowHighlight)
            {
                return new ShowHighlight(param[0], tools);
            }

            if (actionType == ActionType.HideHighlight)
            {
                return new HideHighlight(tools);
            }

            if (actionType == ActionType.ForceGrinding)
            {
                // The same bool.Parse rule holds for the flag taken by this action and by
                // SetUnitSelectable, SetManualAttack and SetSlidingActive.
                return new ForceGrinding(bool.Parse(param[0]), tools);
            }

            if (actionType == ActionType.SetUnitSelectable)
            {
                return new SetUnitSelectable(bool.Parse(param[0]), tools);
            }

            if (actionType == ActionType.ShowArrowOnVisual)
            {
                return new ShowArrowOnVisual(param[0], tools);
            }

            if (actionType == ActionType.SetManualAttack)
            {
                return new SetManualAttack(bool.Parse(param[0]), tools);
            }

            if (actionType == ActionType.SetSlidingActive)
            {
                return new SetSlidingActive(bool.Parse(param[0]), tools);
            }
            // Reached only for types without a branch above; the message names the type.
            throw new System.NotSupportedException(actionType + " is not supported");
        }
    }
}
