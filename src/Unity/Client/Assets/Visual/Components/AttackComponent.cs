/*
 * Plays one attack on its visual. A coroutine sets the attacking flag, raises AttackStarted with
 * the visual, plays the Attack animation, and clears the flag after attackDuration seconds.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Idle.Vis
{
    public class AttackComponent : VisComponent
    {
        public enum AttackType
        {
            Ranged,
            Ground,
            Spear
        }

        public AttackType Attack;

        [SerializeField] private float attackDuration = 0.5f;

        private bool attacking;

        public event Action<Visual> AttackStarted;

        /// <summary>
        /// Each call starts a separate coroutine. When calls overlap, the first one to finish
        /// clears the flag.
        /// </summary>
        public void PlaySingleFight()
        {
            StartCoroutine(AttackCoroutine());
        }

        public bool IsAttacking()
        {
            return attacking;
        }

        private IEnumerator AttackCoroutine()
        {
            attacking = true;
            AttackStarted?.Invoke(Visual);
            Visual.PlayAnim("Attack");
            yield return new WaitForSeconds(attackDuration);
            attacking = false;
        }
    }
}
