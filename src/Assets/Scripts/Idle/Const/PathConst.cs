/*
 * Storage locations for game data: full paths in the persistent data folder for local world and
 * text files, and relative prefixes for built-in texts and sprite and prefab assets.
 */
using UnityEngine;

namespace Idle {
	public static class PathConst {
		/// <summary>
		/// These are properties, so the full path is rebuilt from Application.persistentDataPath on
		/// each read.
		/// </summary>
		public static string LocalWorldPath => Application.persistentDataPath + "/World.json";
		public static string LocalTextsPath => Application.persistentDataPath + "/Texts.json";
		public const string BuildInTextsPath = "Texts/BuiltInTexts";
		/// <summary>
		/// The trailing slash lets callers append an asset name directly.
		/// </summary>
		public const string UnitVisualPath = "Prefabs/Units/";
		public const string EnvironmentsPath = "Environments/";
		public const string GeneralUpgradesPath = "Sprites/GeneralUpgrades/";
		public const string UnitUpgradesPath = "Sprites/UnitUpgrades/";
		public const string UnitPortraitsPath = "Sprites/Portraits/";
		public const string BuildingPortraitsPath = "Sprites/BuildingPortraits/";
	}
}
