/*
 * Creates new player records and units from the world definitions stored in the database, and
 * exposes the current time. The constructor wires a Helper with lambdas that fetch Player and
 * World from the database at each call. The factory methods use that Helper to compute unit hit
 * points.
 */
using System;
using Brivabex;
using Idle.Data;
using Idle.User;

namespace Idle.Server
{
	public class Tools
	{
		private readonly IDb db;

		public Tools(IDb db, IPrefs prefs)
		{
			this.db = db;
			this.Prefs = prefs;
			Helper = new Helper(() => db.GetEntity<Player>(Const.DbEntity.Player), () => db.GetEntity<World>(Const.DbEntity.World));
		}

		public Helper Helper { get; private set; }
		public IPrefs Prefs { get; private set; }

		public Player CreateNewPlayer()
		{
			var world = db.GetEntity<World>(Const.DbEntity.World);
			var player = new Player();
			// Lists start empty rather than null.
			player.GeneralUpgrades = new System.Collections.Generic.List<string>();
			player.UnlockedUnits = new System.Collections.Generic.List<string>();
			player.Account = new Account() {Resources = new Resources()};
			player.Account.Resources.Add(world.InitialResources);
			player.Info = new Info() {Name = "New player name"};
			player.Team = new Team();
			player.Team.Units = new System.Collections.Generic.List<UnitInstance>();
			// Each default team entry becomes a unit at its definition's initial level and army;
			// unlike CreateUnit, UpgradesDefinitions is left unset.
			foreach (var currDefaultUnit in world.DefaultTeam) {
				var unit = new UnitInstance();
				unit.Definition = world.Units[currDefaultUnit.Id];
				unit.Id = currDefaultUnit.Id;
				unit.Level = unit.Definition.InitialLevel;
				unit.Army = world.Units[currDefaultUnit.Id].InitialArmy;
				unit.Upgrades = new System.Collections.Generic.List<string>();
				// HP is computed last, once Definition, Level, Army and Upgrades are assigned.
				unit.HP = Helper.ComputeUnitTotalHp(unit);
				player.Team.Units.Add(unit);
			}
			// Production starts now in Unix milliseconds, while IdleStartTime stays 0.
			player.Progress = new Progress() {Fight = 0, ProductionStartTime = CurrentTime()};
			player.IdleInfo = new IdleInfo() {IdleStartTime = 0};
			return player;
		}

		public UnitInstance CreateUnit(string id)
		{
			var world = db.GetEntity<World>(Const.DbEntity.World);
			var unit = new UnitInstance();
			unit.Id = id;
			unit.Definition = world.Units[id];
			unit.UpgradesDefinitions = world.UnitsUpgradesChain[id];
			unit.Level = unit.Definition.InitialLevel;
			unit.Army = unit.Definition.InitialArmy;
			unit.Upgrades = new System.Collections.Generic.List<string>();
			unit.HP = Helper.ComputeUnitTotalHp(unit);
			return unit;
		}

		public long CurrentTime()
		{
			return TimeUtils.UnixTimeNowMilliseconds();
		}
	}
}
