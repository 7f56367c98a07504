/*
 * Checks a semicolon-separated list of scripting define symbols against a fixed set of known ones.
 */
using System;
using System.Collections.Generic;

namespace Idle {
	public class SymbolConst {
		public static List<string> Symbols = new List<string>() {
			"USE_DEV_WORLD", 
			"USE_LIVE_WORLD",
			"USE_PREVIEW_WORLD",
			"USE_UNIVERSAL_WORLD",
			"USE_CHEAT", 
			"DEBUG_OVERLAY",
			"NO_TUTORIAL",
			"DEBUG_LOG", 
			"LOCAL_WORLD",
			"USE_SERVER",
		};

		public static string[] GetUnsupportedSymbols(string scriptingSymbols) {
			if (string.IsNullOrEmpty(scriptingSymbols)) {
				return new string [0];
			}

			// Matching is exact, with no trimming. In "USE_CHEAT;FOO;" both "FOO" and the empty
			// entry after the last semicolon are reported, and " DEBUG_LOG" with a space would be
			// reported too.
			var allSymbols = scriptingSymbols.Split(new [] { ';' });
			return Array.FindAll(allSymbols, x => !Symbols.Contains(x));
		}
	}
}
