/*
 * String keys for the app state transitions that Root wires up.
 */
namespace Idle {
	public static class StateConst {
		public static string Intro = "intro";
		public static string Menu = "menu";
		public static string Game = "game";		
	}
}
