/*
 * Base for timeline actions: holds the battle context it was built with, and subclasses implement
 * Perform.
 */
namespace Idle.Battle.Timeline {
	public abstract class Operation {
		protected BattleContext Context { get; private set; }

		public Operation(BattleContext context) {
			Context = context;
		}

		public abstract void Perform();
	}
}
