/*
 * Runs real-time combat between the player's team and one fight's enemies, and reports each change
 * through public Action callbacks. StartNewBattle creates runtime state for every team unit and
 * CreateUnitsForFight builds the enemy list. UpdateAttacking is ticked with a frame delta to count
 * down attack timers, pick targets through the TargetingProcessor and apply damage. Player units
 * keep only an id and timers here; their HP and definitions are looked up on the session team.
 * Callbacks are invoked directly, so reaching an unassigned one throws NullReferenceException.
 */
using System;
using System.Collections.Generic;
using Idle.Data;
using Idle.User;
using UnityEngine;

namespace Idle.Battle {
	public class UnitManager {
		public class RuntimePlayerUnit {
			public bool AttackStarted;

			public float TimeToHit;

			public string Id;

			public RuntimePlayerUnit() {
			}

			/// <summary>
			/// Looked up on every access by matching Id in the session team. It yields null when no
			/// unit has that Id.
			/// </summary>
			public UnitInstance UnitInstance => Root.Instance.Session.Player.Team.Units.Find(x => x.Id == Id);
		}

		/// <summary>
		/// Holds all of an enemy's combat state. HP, TotalHP and Attack are fixed when the fight's
		/// units are created.
		/// </summary>
		public class RuntimeEnemyUnit {
			public bool AttackStarted;

			public int Id;

			public double HP;

			public double TotalHP;

			/// <summary>
			/// Damage per hit: the unit's DPS share multiplied by its AttackInterval.
			/// </summary>
			public double Attack;

			public float TimeToHit;

			public string Visual;

			public bool Boss;

			public EnemyDefinition Definition;
		}

		public Action<double, Fight> TotalDamageDealtChanged;

		public Action<RuntimePlayerUnit, RuntimeEnemyUnit, double, float> PlayerUnitDealtDamage;

		public Action<RuntimeEnemyUnit, RuntimePlayerUnit, double, float> EnemyUnitDealtDamage;

		public Action<RuntimePlayerUnit> PlayerUnitKnockedOut;

		public Action<RuntimePlayerUnit> PlayerUnitRevived;

		public Action<RuntimePlayerUnit> PlayerAttackStarted;

		public Action<RuntimeEnemyUnit> EnemyAttackStarted;

		public Action<RuntimeEnemyUnit> EnemyUnitCreated;

		public Action<RuntimePlayerUnit> PlayerUnitCreated;

		public Action<RuntimeEnemyUnit, int, int> EnemyUnitKilled;

		public Action<RuntimeEnemyUnit> BossCreated;

		public Action AllEnemiesKilled;

		private readonly System.Random random;

		private readonly BattleContext context;
		private readonly TargetingProcessor targetingProcessor;

		private double totalDamageDealt;

		private List<RuntimePlayerUnit> PlayerUnits;

		private List<RuntimeEnemyUnit> EnemyUnits;

		/// <summary>
		/// Keeps growing across fights and is reset only by StartNewBattle, so enemy ids stay
		/// distinct within one battle.
		/// </summary>
		int enemyUnitIndex;

		public UnitManager(BattleContext battleContext, TargetingProcessor targetingProcessor) {
			this.targetingProcessor = targetingProcessor;
			this.context = battleContext;
			this.random = new System.Random();
			this.PlayerUnits = new List<RuntimePlayerUnit>();
			this.EnemyUnits = new List<RuntimeEnemyUnit>();
		}

		public void StartNewBattle() {
			this.enemyUnitIndex = 0;
			for (int index = 0; index < context.Player.Team.Units.Count; index++) {
				InitPlayerUnit(context.Player.Team.Units[index]);
			}
		}

		public void CreateUnitsForFight(Fight fight) {
			this.totalDamageDealt = 0;
			// Reports the reset to zero before any enemy exists.
			TotalDamageDealtChanged(totalDamageDealt, fight);

			EnemyUnits.Clear();

			if (!string.IsNullOrEmpty(fight.BossVisual)) {
				var bossDef = context.World.Enemies[fight.BossVisual];
				// Attack per hit is EnemyDPS times the interval; for example, 10 DPS with a 2 s
				// interval gives 20. TimeToHit is left at 0, so the boss reaches its hit check on
				// the first attacking tick.
				var bossUnit = new RuntimeEnemyUnit {
					Id = enemyUnitIndex++,
					HP = fight.BossHP,
					TotalHP = fight.BossHP,
					Boss = true,
					Visual = fight.BossVisual,
					Attack = fight.EnemyDPS * bossDef.AttackInterval,
					Definition = bossDef
				};
				EnemyUnits.Add(bossUnit);
				EnemyUnitCreated(bossUnit);
			}

			// Dummies are built in two passes. The first draws visuals and sums their relative
			// weights, and the second gives each dummy its share of BossHP and EnemyDPS. For
			// example, weights 1 and 3 with BossHP 100 give 25 and 75 HP.
			if (fight.DummyCount > 0) {
				List<string> generatedUnits = new List<string>();
				double totalRelativeHP = 0;
				double totalRelativeDps = 0;
				for (int i = 0; i < fight.DummyCount; i++) {
					// Draws an index weighted by DummyDropRateList, so DummyVisualList must be at
					// least as long as that list.
					var index = RandomGenerator.RandomIndexFromProbabilities(fight.DummyDropRateList);
					string dummyVisual = fight.DummyVisualList[index];
					generatedUnits.Add(dummyVisual);
					var enemyDef = context.World.Enemies[dummyVisual];
					totalRelativeHP += enemyDef.RelativeHP;
					totalRelativeDps += enemyDef.RelativeDPS;
				}

				for (int i = 0; i < generatedUnits.Count; i++) {
					var newEnemyUnit = new RuntimeEnemyUnit();
					newEnemyUnit.Definition = context.World.Enemies[generatedUnits[i]];
					newEnemyUnit.Id = this.enemyUnitIndex++;
					newEnemyUnit.HP = newEnemyUnit.Definition.RelativeHP / totalRelativeHP * fight.BossHP;
					newEnemyUnit.Attack = newEnemyUnit.Definition.RelativeDPS / totalRelativeDps * fight.EnemyDPS * newEnemyUnit.Definition.AttackInterval;
					newEnemyUnit.TotalHP = newEnemyUnit.HP;
					newEnemyUnit.Visual = generatedUnits[i];
					// A random starting timer spreads out the enemies' first attacks.
					newEnemyUnit.TimeToHit = RandomGenerator.RandomBetween(0, newEnemyUnit.Definition.AttackInterval);
					this.EnemyUnits.Add(newEnemyUnit);
					EnemyUnitCreated(newEnemyUnit);
				}
			}
		}

		/// <summary>
		/// Handles only revival. ReviveTime is not changed here, so the callback repeats every tick
		/// unless a handler resets it.
		/// </summary>
		public void Update(float dt) {
			for (int index = 0; index < PlayerUnits.Count; index++) {
				var playerUnit = PlayerUnits[index];
				var instance = Root.Instance.Session.Player.Team.Units.Find(x => x.Id == playerUnit.Id);

				if (instance.ReviveTime > 0 && TimeUtils.UnixTimeNowMilliseconds() > instance.ReviveTime) {
					PlayerUnitRevived(playerUnit);
				}
			}
		}

		public void UpdateAttacking(float dt) {
			for (int index = 0; index < PlayerUnits.Count; index++) {
				var playerUnit = PlayerUnits[index];
				var instance = Root.Instance.Session.Player.Team.Units.Find(x => x.Id == playerUnit.Id);
				// A positive ReviveTime, in Unix milliseconds, marks a knocked-out unit; such a
				// unit neither counts down nor attacks.
				if (instance.ReviveTime > 0) {
					if (TimeUtils.UnixTimeNowMilliseconds() > instance.ReviveTime) {
						PlayerUnitRevived(playerUnit);
					}
				} else {
					playerUnit.TimeToHit -= dt;

					// The animation fires once the remaining time falls below
					// AttackAnimationDelay, so it leads the hit by that much. With a 2 s interval
					// and a 0.5 delay, it starts at 0.5 s remaining.
					if (!playerUnit.AttackStarted && playerUnit.TimeToHit < instance.Definition.AttackAnimationDelay) {
						this.PlayerAttackStarted(playerUnit);
						playerUnit.AttackStarted = true;
					}

					// The attack is split evenly across targets before the element multiplier; 90
					// over 3 targets gives 30 each. The timer then resets to the full interval
					// whether or not anything was hit, and the overshoot below zero is dropped.
					if (playerUnit.TimeToHit < 0) {
						var targets = GetTargetForPlayerUnit(playerUnit);
						if (targets != null) {
							var att = GetUnitAttack(playerUnit);
							if (att > 0) {
								for (var targetIndex = 0; targetIndex < targets.Count; targetIndex++) {
									DealDamageToEnemyUnit(att / targets.Count, playerUnit, targets[targetIndex]);
								}
							}
						}

						playerUnit.TimeToHit = instance.Definition.AttackInterval;
						playerUnit.AttackStarted = false;
					}
				}
			}

			for (int index = 0; index < EnemyUnits.Count; index++) {
				// Only the first five enemies in the list advance their timers or attack.
				if (index >= 5) break; //trailing units = off animation
				var enemyUnit = EnemyUnits[index];
				enemyUnit.TimeToHit -= dt;

				var definition = context.World.Enemies[enemyUnit.Visual];
				// The enemy starts its animation only if at least one player target exists.
				if (!enemyUnit.AttackStarted && enemyUnit.TimeToHit < definition.AttackAnimationDelay
				                             && GetTargetForEnemyUnit(enemyUnit).Count > 0) {
					EnemyAttackStarted(enemyUnit);
					enemyUnit.AttackStarted = true;
				}

				if (enemyUnit.TimeToHit < 0) {
					// An enemy whose attack never started, because it had no target, skips the hit
					// but still restarts its timer.
					if (enemyUnit.AttackStarted) {
						var targets = GetTargetForEnemyUnit(enemyUnit);
						var att = GetUnitAttack(enemyUnit);
						if (att > 0) {
							for (var targetIndex = 0; targetIndex < targets.Count; targetIndex++) {
								DealDamageToPlayerUnit(att / targets.Count, enemyUnit, targets[targetIndex]);
							}
						}
					}

					enemyUnit.TimeToHit = definition.AttackInterval;
					enemyUnit.AttackStarted = false;
				}
			}
		}

		/// <summary>
		/// Creates the same state as InitPlayerUnit but does not raise PlayerUnitCreated.
		/// </summary>
		public void HandleUnitAdded(UnitInstance instance) {
			RuntimePlayerUnit runtimePlayerUnit = new RuntimePlayerUnit {
				TimeToHit = (float)this.random.NextDouble() * instance.Definition.AttackInterval,
				Id = instance.Id
			};
			PlayerUnits.Add(runtimePlayerUnit);
		}

		public void InitPlayerUnit(UnitInstance instance) {
			RuntimePlayerUnit runtimePlayerUnit = new RuntimePlayerUnit {
				TimeToHit = (float)this.random.NextDouble() * instance.Definition.AttackInterval,
				Id = instance.Id
			};
			PlayerUnits.Add(runtimePlayerUnit);
			PlayerUnitCreated(runtimePlayerUnit);
		}

		public void DealLightningSpellDamage(int comboCounter) {
			double att = ComputeSpellAttack(comboCounter);
			// The spell targets all enemies and has no source unit, so the element multiplier
			// stays 1.
			var targets = this.targetingProcessor.GetTargetsForPlayerUnit(EnemyUnits, TargetingType.All, -1);
			if (att > 0) {
				double attPerTarget = att / targets.Count;
				for (var targetIndex = 0; targetIndex < targets.Count; targetIndex++) {
					DealDamageToEnemyUnit(attPerTarget, null, targets[targetIndex]);
				}
			}
		}

		/// <summary>
		/// Team DPS times log base SliderAttackLogBase of (combo+1), times SliderAttackMultiplier.
		/// Combo 0 gives log 1 = 0, so there is no damage. Combo 3 with base 2 gives log 4 = 2,
		/// which doubles the product.
		/// </summary>
		double ComputeSpellAttack(int comboCounter) {
			return Root.Instance.Session.Helper.ComputeTeamDPS(context.Battle.CurrentFight().FightType, true)
			       * Math.Log(comboCounter + 1, context.World.Settings.SliderAttackLogBase)
			       * context.World.Settings.SliderAttackMultiplier;
		}

		double GetUnitAttack(RuntimePlayerUnit runtimePlayerUnit) {
			float unitAttack =
				Root.Instance.Session.Helper.ComputeUnitAttack(runtimePlayerUnit.UnitInstance, context.Battle.CurrentFight().FightType,
					true);
			// The global multiplier is applied after the per-unit attack for the current fight
			// type.
			unitAttack *= Root.Instance.Session.Helper.Multiplicators.GetGlobalAttackMultiplicator();
			return unitAttack;
		}

		double GetUnitAttack(RuntimeEnemyUnit runtimeEnemyUnit) {
			return runtimeEnemyUnit.Attack;
		}

		void DealDamageToEnemyUnit(double damage, RuntimePlayerUnit srcPlayerUnit, RuntimeEnemyUnit targetEnemyUnit) {
			float attackMultiplier = 1;
			if (srcPlayerUnit != null) {
				attackMultiplier = Root.Instance.Session.Helper.GetElementAttackMultiplier(srcPlayerUnit.UnitInstance.Definition.Element, targetEnemyUnit.Definition.Element);
			}

			damage *= attackMultiplier;
			// HP is clamped at 0 and only the HP actually removed counts. A unit with 30 HP hit
			// for 50 adds 30 to the total.
			double newHP = Math.Max(0, targetEnemyUnit.HP - damage);
			double dmgDone = targetEnemyUnit.HP - newHP;
			targetEnemyUnit.HP = newHP;
			this.totalDamageDealt += dmgDone;
			TotalDamageDealtChanged(this.totalDamageDealt, context.Battle.CurrentFight());
			PlayerUnitDealtDamage(srcPlayerUnit, targetEnemyUnit, dmgDone, attackMultiplier);
			if (targetEnemyUnit.HP <= 0) {
				// A killed enemy leaves the list at once, so it can no longer be targeted and the
				// count passed on excludes it.
				EnemyUnits.Remove(targetEnemyUnit);
				EnemyUnitKilled(targetEnemyUnit, context.Battle.CurrentFight().DummyCount, EnemyUnits.Count);
			}

			// Checked after every damage application, including blows that do not kill.
			if (EnemyUnits.Count == 0) {
				AllEnemiesKilled();
			}
		}

		/// <summary>
		/// The unit's HP is not written here. The knock-out check reads HP after
		/// EnemyUnitDealtDamage runs, so it sees any change a handler makes.
		/// </summary>
		void DealDamageToPlayerUnit(double damage, RuntimeEnemyUnit srcEnemyUnit, RuntimePlayerUnit targetPlayerUnit) {
			float attackMultiplier =
				Root.Instance.Session.Helper.GetElementAttackMultiplier(srcEnemyUnit.Definition.Element, targetPlayerUnit.UnitInstance.Definition.Element);

			damage *= attackMultiplier;
			double newHP = Math.Max(0, targetPlayerUnit.UnitInstance.HP - damage);
			double dmgDone = targetPlayerUnit.UnitInstance.HP - newHP;
			EnemyUnitDealtDamage(srcEnemyUnit, targetPlayerUnit, dmgDone, attackMultiplier);
			if (targetPlayerUnit.UnitInstance.HP <= 0) {
				PlayerUnitKnockedOut(targetPlayerUnit);
			}
		}

		List<RuntimeEnemyUnit> GetTargetForPlayerUnit(RuntimePlayerUnit runtimePlayerUnit) {
			return targetingProcessor
				.GetTargetsForPlayerUnit(EnemyUnits, runtimePlayerUnit.UnitInstance.Definition.Targeting,
					runtimePlayerUnit.UnitInstance.Definition.TargetingParam);
		}

		/// <summary>
		/// Only the player list is passed, so target choice does not depend on which enemy attacks.
		/// </summary>
		List<RuntimePlayerUnit> GetTargetForEnemyUnit(RuntimeEnemyUnit runtimeEnemyUnit) {
			return targetingProcessor.GetTargetsForEnemyUnit(PlayerUnits);
		}

		/// <summary>
		/// Converts the Unix millisecond clock to a float.
		/// </summary>
		static float GetCurrentTime() {
			return TimeUtils.UnixTimeNowMilliseconds();
		}
	}
}
