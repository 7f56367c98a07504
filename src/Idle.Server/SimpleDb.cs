/*
 * Supports exactly two ids, "player" and "world", held in fields, and persists only the player as
 * JSON under the "player" prefs key. Load rebuilds each team unit's Definition and
 * UpgradesDefinitions from the world, so the world must be added through AddEntity before Load
 * runs. Any other id throws ServerException.
 */
using Brivabex;
using Idle.Data;
using Idle.User;

namespace Idle.Server {
	public class SimpleDb : IDb {
		readonly IPrefs prefs;
		World world;
		Player player;

		public SimpleDb(IPrefs prefs) {
			this.prefs = prefs;
		}

		public void Load() {
			if (this.prefs.HasKey("player")) {
				var savedPlayer = this.prefs.GetString("player");
				this.player = Utils.DefaultJsonSerializer.FromJson<Player>(savedPlayer);
				this.player.Team.Units.ForEach(x => {
					x.Definition = world.Units[x.Id];
					x.UpgradesDefinitions = world.UnitsUpgradesChain[x.Id];
				});
			}
		}

		public void AddEntity(string id, object obj, bool overwrite) {
			switch (id) {
				case "player":
					// as leaves the field null, with no error, when obj is not of the expected
					// type.
					player = obj as Player;
					break;
				case "world":
					this.world = obj as World;
					break;
				default:
					throw new ServerException("Id " + id + " is not supported");
			}
		}

		public void Save() {
			var serializedPlayer = Utils.DefaultJsonSerializer.ToJson(player);
			this.prefs.Save("player", serializedPlayer);
		}

		public bool ExistsEntity(string id) {
			switch (id) {
				// Only "player" is accepted here; every other id, "world" included, throws.
				case "player":
					return this.player != null;
				default:
					throw new ServerException("Id " + id + " is not supported");
			}
		}

		public T GetEntity<T>(string id) where T : class {
			switch (id) {
				case "player":
					return player as T;
				case "world":
					return world as T;
				default:
					throw new ServerException("Id " + id + " is not supported");
			}
		}

		/// <summary>
		/// Deletes only the saved player key; the in-memory player is kept.
		/// </summary>
		void Clear() {
			this.prefs.DeleteKey("player");
		}
	}
}
