/*
 * Pairs an hp threshold with the operation a timeline runs there.
 */
namespace Idle.Battle.Timeline {
	public class Keyframe {
		public double Hp;

		public Operation Operation;
	}
}
