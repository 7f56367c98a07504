/*
 * Keeps a static reference to the last instance that ran Awake, and runs scripted sequences by
 * adding script components to objects and driving them as coroutines on itself. CallBossToBattle
 * plays the move animation alongside the movement and waits only for the movement. It then stops
 * the animation script and switches the unit to its Idle animation.
 */
using System.Collections;
using Brivabex;
using UnityEngine;

namespace Idle.Vis
{
	public class ScriptingController : MonoGod
	{
		static ScriptingController instance;
		public static ScriptingController Instance { get { return instance; } }


		void Awake()
		{
			instance = this;
		}

		public IEnumerator CallBossToBattle(Visual unit, Vector3 start, Vector3 end)
		{
			// add moving script
			var moveScript = unit.gameObject.AddComponent<MoveScript>();
			moveScript.Set(start, end, 2f);

			// add animation

			var animScript = unit.gameObject.AddComponent<PlayAnimationScript>();
			animScript.Set("Move", "Move", 2.5f);
			StartCoroutine( animScript.Run() );
			// run script and wait
			yield return StartCoroutine( moveScript.Run() );
			animScript.Stop();//because it may runs for ever ...

			unit.PlayAnim("Idle");
            yield break;
		}


		public IEnumerator PlayAnimation(GameObject go, string animName, string animState, float speed)
		{
			// Each call adds a fresh PlayAnimationScript component to go.
			var script = go.AddComponent<PlayAnimationScript>();
			script.Set(animName, animState, speed);
			yield return StartCoroutine( script.Run() );
		}
	}
}
