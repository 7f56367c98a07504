/*
 * Moves its GameObject in a straight line from start to end over the given seconds.
 */
using System.Collections;
using UnityEngine;

namespace Idle
{
	public class MoveScript : Vis.BaseScript
	{
		Vector3 start, end;
		float time;
		bool moving;

		/// <summary>
		/// Must be called before Run; the coroutine reads these values.
		/// </summary>
		public void Set(Vector3 start, Vector3 end, float time)
		{
			this.start = start;
			this.end = end;
			this.time = time;
		}

		/// <summary>
		/// The loop sees this next frame and exits, leaving the object where it is.
		/// </summary>
		public override void Stop()
		{
			moving = false;
		}


		protected override IEnumerator ScriptActionCoroutine()
		{
			moving = true;

			gameObject.transform.position = start;
			float startTime = Time.time;
			
			while (moving)
			{
				// Fraction of time elapsed, capped at 1: with time 2, after 1 second the object
				// sits midway.
				float factor = Mathf.Min(1f, (Time.time - startTime) / time);
				gameObject.transform.position = start + factor * (end - start);

				if (factor >= 1f)
					break;

				yield return 0;
			}
		}
	}
}
