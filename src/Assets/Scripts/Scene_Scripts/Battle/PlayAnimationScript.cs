/*
 * Fires an Animator trigger at a chosen speed, then waits until the named state on layer 0 has
 * played one pass or Stop clears the playing flag. Set must be called before the script runs. The
 * trigger and speed are applied when the action coroutine starts.
 */
using System.Collections;
using UnityEngine;

namespace Idle
{
	public class PlayAnimationScript : Vis.BaseScript
	{
		string animName, stateName;
		float speed;

		Animator animator;
		bool playing;


		void Awake()
		{
			animator = this.GetRequiredComponent<Animator>();
		}
		
		public void Set(string animName, string stateName, float speed=1f)
		{
			this.speed = speed;
			this.animName = animName;
			this.stateName = stateName;
		}

		public override void Stop()
		{
			playing = false;
		}


		protected override IEnumerator ScriptActionCoroutine()
		{
			playing = true;

			animator.SetTrigger(animName);
			animator.speed = speed;

            // Yields one frame before checking so the trigger can take effect. The loop stops as
            // soon as normalizedTime reaches 1 or the current state is not stateName, for example
            // while a transition is still running.
            while (playing)
            {
                yield return 0;

                if (IsAnimatorPlaying())
                {
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName(stateName))
                        continue;
                  
                }
                break;
            }

		}


		bool IsAnimatorPlaying()
		{
			return animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1;
		}

	}
}
