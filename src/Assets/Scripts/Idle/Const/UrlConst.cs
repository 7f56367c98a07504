/*
 * Chooses the world-data and text JSON sources for the world variant that Options reports, and
 * supplies the fixed local server address and the legal page addresses.
 */
using Idle.User;
using UnityEngine;

namespace Idle {
	public static class UrlConst {
		const string WorldLive = "https://storage.example/gamedata/WorldLive.json";
		const string WorldDev = "https://storage.example/gamedata/WorldDev.json";
		const string WorldPreview = "https://storage.example/gamedata/WorldPreview.json";
		
		const string TextsLive = "https://storage.example/gamedata/TextsLive.json";
		const string TextsDev = "https://storage.example/gamedata/TextsDev.json";
		const string TextsPreview = "https://storage.example/gamedata/TextsPreview.json";
		
		const string LocalServerUrl = "http://localhost:8888/api";
		public const string TermsOfUseUrl = "http://studio.example/termsofuse/sliderheroes";
		public const string PrivacyPolicyUrl = "http://studio.example/privacypolicy/sliderheroes";
		

		/// <summary>
		/// Checks Dev, Preview and Live in turn. Any other enum value, such as one cast from an
		/// out-of-range number, fails the assert and returns null, so callers must handle null.
		/// </summary>
		public static string GetTextsUrl() {
			var worldVariant = Options.GetWorldVariant();
			if (worldVariant == ServerConst.Server.Dev) {
				return TextsDev;
			}
			if (worldVariant == ServerConst.Server.Preview) {
				return TextsPreview;
			}
			if (worldVariant == ServerConst.Server.Live) {
				return TextsLive;
			}
			
			Dbg.Get().Assert(false, "Unknown WorldVariant " + worldVariant);
			return null;
		}
		
		/// <summary>
		/// Uses the same variant branching as GetTextsUrl, with the same null result for an unknown
		/// variant.
		/// </summary>
		public static string GetWorldUrl() {
			var worldVariant = Options.GetWorldVariant();
			if (worldVariant == ServerConst.Server.Dev) {
				return WorldDev;
			}
			if (worldVariant == ServerConst.Server.Preview) {
				return WorldPreview;
			}
			if (worldVariant == ServerConst.Server.Live) {
				return WorldLive;
			}
			
			Dbg.Get().Assert(false, "Unknown WorldVariant " + worldVariant);
			return null;
		}

		/// <summary>
		/// Returns the local server address whatever the world variant.
		/// </summary>
		public static string GetServerUrl() {
			return LocalServerUrl;
		}
	}
}
