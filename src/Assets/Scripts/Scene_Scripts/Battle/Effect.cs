/*
 * Looks up and caches the Animator on its own GameObject when the object wakes.
 */
using Brivabex;
using UnityEngine;

namespace Idle.Vis
{
    public class Effect : MonoGod
    {
        Animator animator;

        protected override void AwakeMe()
        {
            animator = this.GetRequiredComponent<Animator>();
        }
    }
}
