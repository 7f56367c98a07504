/*
 * Counts a delay down by each Update's time step and runs the action once it drops below zero; a
 * looping operation then restarts the countdown.
 */
using System;

namespace Idle.Battle {
	public class TimedOperation {
		private readonly Action timedAction;

		private readonly float delay;

		private readonly bool loop;
		
		private float timer;

		public TimedOperation(float delay, Action timedAction, bool loop = false) {
			this.delay = delay;
			this.timer = delay;
			this.loop = loop;
			this.timedAction = timedAction;
		}

		public bool Update(float dt) {
			timer -= dt;

			// The test is strict: with delay 1 and dt 0.5 the timer reads 0.5, then 0, then -0.5,
			// so the action runs on the third call.
			if (timer < 0f) {
				timedAction();
				if (loop) {
					timer = delay;
				}
			}
			
			return timer < 0f;
		}
	}
}
