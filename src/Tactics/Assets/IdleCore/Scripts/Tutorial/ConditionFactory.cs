/*
 * Turns a tutorial condition type and its string parameters into a coroutine that finishes when
 * the condition is met. Each branch builds a condition object with the shared tools, runs it
 * through StartCoroutine, and yields until it ends. Callers are expected to run Create itself as a
 * coroutine.
 */
using System;
using System.Collections;
using System.Globalization;
using Brivabex;
using UnityEngine;

namespace Idle.Tutorial
{
    public class ConditionFactory : MonoGod
    {
        /// <summary>
        /// Shared helper handed to every condition built below.
        /// </summary>
        [SerializeField] private Tools tools;

        public IEnumerator Create(ConditionType conditionType, params string[] param)
        {
            if (conditionType == ConditionType.WaitForTap)
            {
                yield return StartCoroutine(new WaitForTap(tools));
            }
            else if (conditionType == ConditionType.WaitForAttack)
            {
                yield return StartCoroutine(new WaitForAttack(tools));
            }
            else if (conditionType == ConditionType.WaitForBossHpHealth)
            {
                // Parsed with the invariant culture, so "0.5" must use a dot on any device locale.
                // A missing param[0] throws IndexOutOfRangeException.
                yield return StartCoroutine(new WaitForBossHpHealth(float.Parse(param[0], CultureInfo.InvariantCulture), tools));
            }
            else if (conditionType == ConditionType.WaitForButtonClick)
            {
                yield return StartCoroutine(new WaitForButtonClick(param[0], tools));
            }
            else if (conditionType == ConditionType.Wait)
            {
                yield return StartCoroutine(new Wait(float.Parse(param[0], CultureInfo.InvariantCulture), tools));
            }
            else if (conditionType == ConditionType.WaitForUnitSelection)
            {
                yield return StartCoroutine(new WaitForUnitSelection(param[0], tools));
            }
            else if (conditionType == ConditionType.WaitForArtefactCollection)
            {
                yield return StartCoroutine(new WaitForArtefactCollection(param[0], tools));
            }
            else if (conditionType == ConditionType.WaitForUpgradeCanBePurchased)
            {
                yield return StartCoroutine(new WaitForUpgradeCanBePurchased(tools));
            }
            else if (conditionType == ConditionType.OrWaitForButtonClick)
            {
                // The second parameter is optional; given only {"Play"}, both arguments become
                // "Play".
                yield return StartCoroutine(new OrWaitForButtonClick(param[0], param.Length > 1 ? param[1] : param[0], tools));
            }
            else if (conditionType == ConditionType.WaitForLevelUpCanBePurchased)
            {
                yield return StartCoroutine(new WaitForLevelUpCanBePurchased(tools));
            }
            else
            {
                // Because Create is an iterator, this is thrown on the first step of the returned
                // enumerator, not when Create is called.
                throw new NotSupportedException(conditionType + " is not supported");
            }
        }
    }
}
