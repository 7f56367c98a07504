/*
 * Create returns a newly constructed TimeLineComponent without reading the fight or context.
 */
using Idle.Data;

namespace Idle.Battle.Timeline {
	public static class BattleTimelineFactory {
		public static TimeLineComponent Create(Fight fight, BattleContext context) {
			return new TimeLineComponent();
		}
	}
}
