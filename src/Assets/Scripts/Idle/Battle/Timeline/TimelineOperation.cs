/*
 * Holds keyframes sorted by ascending Hp, so the highest thresholds sit at the list's end. As
 * progress falls, HandleProgress runs the operations of every frame whose Hp the progress has
 * reached and drops them. JumpWithSkip drops the same frames without running them.
 */
using System.Collections.Generic;

namespace Idle.Battle.Timeline {
	public class TimeLineComponent {
		private readonly List<Keyframe> keyframes;

		public TimeLineComponent() {
			keyframes = new List<Keyframe>();
		}

		public void AddKeyframe(Keyframe keyframe) {
			keyframes.Add(keyframe);
			Sort();
		}

		public void HandleProgress(double progress) {
			int performCount = 0;
			// Walks down from the highest Hp and stops at the first frame above progress. With Hp
			// 0.25, 0.5 and 0.75 and progress 0.5, it runs 0.75 then 0.5 and keeps 0.25.
			for (var index = keyframes.Count - 1; index >= 0; index--) {
				Keyframe frame = keyframes[index];
				if (progress <= frame.Hp) {
					performCount++;
					frame.Operation.Perform();
				} else {
					break;
				}
			}

			if (performCount > 0) {
				// Frames that ran are removed only after the loop, as one block from the tail.
				keyframes.RemoveRange(keyframes.Count - performCount, performCount);
			}
		}

		public void JumpWithSkip(double actualHp) {
			int removeCount = 0;
			// Same tail scan as HandleProgress, but it counts frames instead of performing them.
			for (var index = keyframes.Count - 1; index >= 0; index--) {
				Keyframe frame = keyframes[index];
				if (actualHp <= frame.Hp) {
					removeCount++;
				} else {
					break;
				}
			}

			if (removeCount > 0) {
				keyframes.RemoveRange(keyframes.Count - removeCount, removeCount);
			}
		}

		void Sort() {
			keyframes.Sort((a, b) => a.Hp.CompareTo(b.Hp));
		}
	}
}
