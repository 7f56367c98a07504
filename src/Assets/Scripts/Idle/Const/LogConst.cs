/*
 * Log section flags, each a distinct bit, so sections combine into masks.
 */
namespace Idle {
	public class LogConst : Brivabex.Cons.Log {
		public static int General = 1 << 0;
		public static int Boot = 1 << 1;
		/// <summary>
		/// Combining sets both bits; for example, Battle | Effects gives 4 | 16 = 20.
		/// </summary>
		public static int Battle = 1 << 2;
		public static int Session = 1 << 3;
		public static int Effects = 1 << 4;
		public static int Visual = 1 << 5;
		public static int Serialization = 1 << 6;
		public static int LocalServer = 1 << 7;
		public static int Tmp = 1 << 8;
		public static int Tutorial = 1 << 9;
	}
}
