/*
 * String names for the world and player database entities.
 */
namespace Idle.Server {
	public static class Const {
		public static class DbEntity {
			public static string World = "world";
			public static string Player = "player";
		}
	}
}
