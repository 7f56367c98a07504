/*
 * Lists the server variants and parses one from its exact, case-sensitive name.
 */
using System;

namespace Idle {
	public static class ServerConst {
		public enum Server {
			Live,
			Dev,
			Preview
		};

		public static Server ParseToServer(string server) {
			return (Server)Enum.Parse(typeof(Server), server);
		}
	}
}
