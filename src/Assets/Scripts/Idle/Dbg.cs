/*
 * Holds one LogService created when Dbg is first used; Get always returns that same instance.
 */
namespace Idle {
	public static class Dbg {
		static readonly Brivabex.Sl.LogService logger = new Brivabex.Sl.LogService();

		public static void EnableAllSections() {
		}

		public static Brivabex.Sl.LogService Get() {
			return logger;
		}
	}
}
