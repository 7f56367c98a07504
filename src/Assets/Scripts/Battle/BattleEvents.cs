/*
 * Collects the battle's notifications as C# events, each paired with a Call method that wraps its
 * arguments in a small args object and raises the event. Producers call the Call methods and
 * listeners subscribe to the events on the same BattleEvents instance, so both sides must hold one
 * shared reference. Handlers run synchronously inside the Call, in subscription order. An
 * exception thrown by a handler propagates back to the caller and skips the handlers after it. The
 * nested args classes only carry values, assigned once in their constructors.
 */
using System;
using Idle.Data;

namespace Idle.Battle
{
	/// <summary>
	/// A plain object rather than a component, so its lifetime and sharing are decided by whoever
	/// creates it.
	/// </summary>
	public class BattleEvents
	{
		/// <summary>
		/// BattleStarted carries only the fight index the battle starts at, while BattleFinished
		/// has no payload at all.
		/// </summary>
		public event Action<BattleStartedArgs> BattleStarted;
		public event Action BattleFinished;

		public event Action<FightFinishedArgs> FightFinished;

		/// <summary>
		/// GrindingFightLeft and FightLost pass the bare fight index instead of an args object.
		/// </summary>
		public event Action<int> GrindingFightLeft;
		public event Action<int> FightLost;

		/// <summary>
		/// Both artifact events pass only the artifact id string.
		/// </summary>
		public event Action<string> ArtifactCollected;
		public event Action<string> UnitArtifactSelected;

		public event Action<FightStartedArgs> FightStarted;
		public event Action<TotalDealtDamageArgs> TotalDamageChanged;
		public event Action<TimelineCoinsAddedArgs> TimelineCoinsAdded;

		/// <summary>
		/// Carries the coin amount as a double; the resource event below carries a type string plus
		/// a long count instead.
		/// </summary>
		public event Action<CollectedRewardArgs> ArrowRewardCollected;

		public event Action<CollectedResourceArgs> ArrowResourceCollected;

		public event Action<PlayerUnitDamageDealtArgs> PlayerUnitAttackDealt;
		public event Action<EnemyUnitDamageDealtArgs> EnemyUnitAttackDealt;
		public event Action<UnitEvolvedArgs> UnitEvolved;
		/// <summary>
		/// Raised by CallUnitEvolExpired with the unit id and the artifact id.
		/// </summary>
		public event Action<UnitEvolveExpiredArgs> UnitEvolExpired;

		public event Action<ManualAttackArgs> ManualAttackUsed;

		/// <summary>
		/// Has no payload, so listeners learn only that a miss happened.
		/// </summary>
		public event Action ArrowMiss;

		public event Action<UnitsFightingStatusChangedArgs> UnitsFightingStatusChanged;
		public event Action<TeamDpsRecomputedArgs> TeamDpsRecomputed;
		public event Action<RuntimePlayerUnitCreatedArgs> PlayerUnitCreated;
		public event Action<RuntimeEnemyUnitCreatedArgs> EnemyUnitCreated;
		public event Action<RuntimeEnemyUnitKilledArgs> EnemyUnitKilled;

		/// <summary>
		/// The attack-started, knocked-out and revived events pass the runtime unit object itself
		/// rather than wrapping it in an args class.
		/// </summary>
		public event Action<UnitManager.RuntimePlayerUnit> PlayerUnitAttackStarted;
		public event Action<UnitManager.RuntimeEnemyUnit> EnemyUnitAttackStarted;

		public event Action<UnitManager.RuntimePlayerUnit> PlayerUnitKnockedOut;
		public event Action<UnitManager.RuntimePlayerUnit> PlayerUnitRevived;

		public event Action<BossTimerChangedArgs> BossTimerChanged;

		/// <summary>
		/// The null-conditional Invoke reads the delegate once, so having no subscribers is
		/// harmless. Because the call short-circuits, the args object is not even allocated when
		/// nobody listens.
		/// </summary>
		public void CallBattleStarted(int fightIndex)
		{
			BattleStarted?.Invoke(new BattleStartedArgs(fightIndex));
		}

		public void CallBattleFinished()
		{
			BattleFinished?.Invoke();
		}

		/// <summary>
		/// Arguments are forwarded to FightStartedArgs in the same order, so fightIndex,
		/// totalFights, fight, bossHp, grinding and the enemy definition reach listeners unchanged.
		/// </summary>
		public void CallFightStarted(int fightIndex, int totalFights, Fight fight, double bossHp, bool grinding,
			EnemyDefinition enemyDefiniton)
		{
			FightStarted?.Invoke(new FightStartedArgs(fightIndex, totalFights, fight, bossHp, grinding, enemyDefiniton));
		}

		public void CallFightLost(int fightIndex)
		{
			FightLost?.Invoke(fightIndex);
		}

		public void CallLeaveGrindingFight(int fightIndex)
		{
			GrindingFightLeft?.Invoke(fightIndex);
		}

		/// <summary>
		/// damageDealt is stored as Damage next to the caller's elementMultiplier. Listeners
		/// therefore see both values exactly as passed, and nothing is recomputed here.
		/// </summary>
		public void CallPlayerDamageDealt(UnitManager.RuntimePlayerUnit srcUnit, UnitManager.RuntimeEnemyUnit targetUnit,
			double damageDealt, float elementMultiplier)
		{
			PlayerUnitAttackDealt?.Invoke(new PlayerUnitDamageDealtArgs(srcUnit, targetUnit, damageDealt,
				elementMultiplier));
		}

		/// <summary>
		/// Mirrors CallPlayerDamageDealt with source and target types swapped: an enemy unit hits a
		/// player unit.
		/// </summary>
		public void CallEnemyUnitDamageDealt(UnitManager.RuntimeEnemyUnit srcUnit, UnitManager.RuntimePlayerUnit targetUnit,
			double damageDealt, float elementMultiplier)
		{
			EnemyUnitAttackDealt?.Invoke(new EnemyUnitDamageDealtArgs(srcUnit, targetUnit, damageDealt,
				elementMultiplier));
		}

		public void CallPlayerUnitAttackStarted(UnitManager.RuntimePlayerUnit runtimePlayerUnit)
		{
			PlayerUnitAttackStarted?.Invoke(runtimePlayerUnit);
		}

		public void CallEnemyUnitAttackStarted(UnitManager.RuntimeEnemyUnit runtimeEnemyUnit)
		{
			EnemyUnitAttackStarted?.Invoke(runtimeEnemyUnit);
		}

		/// <summary>
		/// grinding is the last parameter here but is stored alongside FightIndex, Fight and
		/// NextFight. nextFight is forwarded exactly as the caller supplies it.
		/// </summary>
		public void CallFightFinished(int fightIndex, Fight fight, Fight nextFight, bool grinding)
		{
			FightFinished?.Invoke(new FightFinishedArgs(fightIndex, fight, nextFight, grinding));
		}

		/// <summary>
		/// The value is passed through as given and nothing is accumulated here. Whether it is a
		/// running total or a delta depends entirely on the caller.
		/// </summary>
		public void CallTotalDamageDealtChanged(double damageDealt, Fight fight)
		{
			TotalDamageChanged?.Invoke(new TotalDealtDamageArgs(damageDealt, fight));
		}

		public void CallPlayerUnitKnockedOut(UnitManager.RuntimePlayerUnit runtimePlayerUnit)
		{
			PlayerUnitKnockedOut?.Invoke(runtimePlayerUnit);
		}

		public void CallPlayerUnitRevived(UnitManager.RuntimePlayerUnit runtimePlayerUnit)
		{
			PlayerUnitRevived?.Invoke(runtimePlayerUnit);
		}

		/// <summary>
		/// The coin count is a long, unlike the double used by CallCollectArrowReward.
		/// </summary>
		public void CallTimeLineCoins(long count)
		{
			TimelineCoinsAdded?.Invoke(new TimelineCoinsAddedArgs(count));
		}

		public void CallCollectArrowReward(double coins)
		{
			ArrowRewardCollected?.Invoke(new CollectedRewardArgs(coins));
		}

		/// <summary>
		/// The type string and count are forwarded in that order into CollectedResourceArgs.
		/// </summary>
		public void CallCollectArrowResource(string type, long count)
		{
			ArrowResourceCollected?.Invoke(new CollectedResourceArgs(type, count));
		}

		/// <summary>
		/// improvedAttack is a float passed as is, together with the unit id and its new level.
		/// </summary>
		public void CallUnitEvolved(string unitId, int level, float improvedAttack)
		{
			UnitEvolved?.Invoke(new UnitEvolvedArgs(unitId, level, improvedAttack));
		}

		public void CallUnitEvolExpired(string unitId, string artifactId)
		{
			UnitEvolExpired?.Invoke(new UnitEvolveExpiredArgs(unitId, artifactId));
		}

		public void CallUnitArtifactSelected(string artifactId)
		{
			UnitArtifactSelected?.Invoke(artifactId);
		}

		public void CallArtifactCollected(string artifactId)
		{
			ArtifactCollected?.Invoke(artifactId);
		}

		/// <summary>
		/// comboCounter is wrapped unchanged so listeners can react to the current combo length.
		/// </summary>
		public void CallManualAttack(int comboCounter)
		{
			ManualAttackUsed?.Invoke(new ManualAttackArgs(comboCounter));
		}

		public void CallMiss()
		{
			ArrowMiss?.Invoke();
		}

		/// <summary>
		/// Pairs the fighting flag with the fight it applies to.
		/// </summary>
		public void CallUnitsFightingStatusChanged(bool fighting, Fight fight)
		{
			UnitsFightingStatusChanged?.Invoke(new UnitsFightingStatusChangedArgs(fighting, fight));
		}

		/// <summary>
		/// Only the recomputed value is forwarded; the computation happens in the caller.
		/// </summary>
		public void CallTeamDpsRecomputed(double dps)
		{
			TeamDpsRecomputed?.Invoke(new TeamDpsRecomputedArgs(dps));
		}

		/// <summary>
		/// timeLeft becomes ActualTime in the args. For example, timeLeft 12 with totalTime 30 lets
		/// a listener fill 12 / 30 = 0.4 of a timer bar.
		/// </summary>
		public void CallBossFightTimeChanged(float timeLeft, float totalTime)
		{
			BossTimerChanged?.Invoke(new BossTimerChangedArgs(timeLeft, totalTime));
		}

		public void CallRuntimeEnemyUnitCreated(UnitManager.RuntimeEnemyUnit runtimeEnemyUnit)
		{
			EnemyUnitCreated?.Invoke(new RuntimeEnemyUnitCreatedArgs(runtimeEnemyUnit));
		}

		public void CallRuntimePlayerUnitCreated(UnitManager.RuntimePlayerUnit runtimePlayerUnit)
		{
			PlayerUnitCreated?.Invoke(new RuntimePlayerUnitCreatedArgs(runtimePlayerUnit));
		}

		/// <summary>
		/// The counts let listeners derive progress. For example, totalEnemiesCount 10 with
		/// enemiesLeft 3 means 7 enemies are down, and goldReward is the gold for this kill.
		/// </summary>
		public void CallRuntimeEnemyKilled(UnitManager.RuntimeEnemyUnit runtimeEnemyUnit, int totalEnemiesCount,
			int enemiesLeft, double goldReward)
		{
			EnemyUnitKilled?.Invoke(new RuntimeEnemyUnitKilledArgs(runtimeEnemyUnit, totalEnemiesCount, enemiesLeft,
				goldReward));
		}

		/// <summary>
		/// Holds the starting fight index passed to CallBattleStarted.
		/// </summary>
		public class BattleStartedArgs
		{
			public readonly int FightIndex;

			public BattleStartedArgs(int fightIndex)
			{
				FightIndex = fightIndex;
			}
		}

		/// <summary>
		/// Snapshot of the fight that is starting. Fields are readonly, so one handler cannot
		/// change what later handlers receive.
		/// </summary>
		public class FightStartedArgs
		{
			public readonly int FightIndex;
			public readonly int TotalFights;
			public readonly double BossHp;
			public readonly bool Grinding;
			public readonly Fight Fight;
			public readonly EnemyDefinition EnemyDefinition;

			public FightStartedArgs(int fightIndex, int totalFights, Fight fight, double bossHp, bool grinding,
				EnemyDefinition enemyDefinition)
			{
				FightIndex = fightIndex;
				TotalFights = totalFights;
				BossHp = bossHp;
				Grinding = grinding;
				Fight = fight;
				EnemyDefinition = enemyDefinition;
			}
		}

		/// <summary>
		/// Pairs the damage value with the fight it belongs to.
		/// </summary>
		public class TotalDealtDamageArgs
		{
			public readonly double DamageDealt;
			public readonly Fight Fight;

			public TotalDealtDamageArgs(double damageDealt, Fight fight)
			{
				DamageDealt = damageDealt;
				Fight = fight;
			}
		}

		/// <summary>
		/// Wraps the newly created enemy unit so listeners can hook into it.
		/// </summary>
		public class RuntimeEnemyUnitCreatedArgs
		{
			public readonly UnitManager.RuntimeEnemyUnit RuntimeEnemyUnit;

			public RuntimeEnemyUnitCreatedArgs(UnitManager.RuntimeEnemyUnit runtimeEnemyUnit)
			{
				RuntimeEnemyUnit = runtimeEnemyUnit;
			}
		}

		public class RuntimePlayerUnitCreatedArgs
		{
			public readonly UnitManager.RuntimePlayerUnit RuntimePlayerUnit;

			public RuntimePlayerUnitCreatedArgs(UnitManager.RuntimePlayerUnit runtimePlayerUnit)
			{
				RuntimePlayerUnit = runtimePlayerUnit;
			}
		}

		/// <summary>
		/// Holds the killed unit together with the wave counts and the gold reward for that kill.
		/// </summary>
		public class RuntimeEnemyUnitKilledArgs
		{
			public readonly UnitManager.RuntimeEnemyUnit RuntimeEnemyUnit;
			public readonly int TotalEnemiesCount;
			public readonly int EnemiesLeft;
			public readonly double GoldReward;

			public RuntimeEnemyUnitKilledArgs(UnitManager.RuntimeEnemyUnit runtimeEnemyUnit, int totalEnemiesCount,
				int enemiesLeft, double goldReward)
			{
				RuntimeEnemyUnit = runtimeEnemyUnit;
				TotalEnemiesCount = totalEnemiesCount;
				EnemiesLeft = enemiesLeft;
				GoldReward = goldReward;
			}
		}

		/// <summary>
		/// ActualTime holds the timeLeft argument of CallBossFightTimeChanged, and TotalTime holds
		/// the full duration.
		/// </summary>
		public class BossTimerChangedArgs
		{
			public readonly float ActualTime;
			public readonly float TotalTime;

			public BossTimerChangedArgs(float actualTime, float totalTime)
			{
				ActualTime = actualTime;
				TotalTime = totalTime;
			}
		}

		public class TimelineCoinsAddedArgs
		{
			public readonly long Count;

			public TimelineCoinsAddedArgs(long count)
			{
				Count = count;
			}
		}

		public class CollectedRewardArgs
		{
			public readonly double Coins;

			public CollectedRewardArgs(double coins)
			{
				Coins = coins;
			}
		}

		public class CollectedResourceArgs
		{
			public readonly long Count;
			/// <summary>
			/// Unlike Count, Type is not readonly. A handler can reassign it, and later handlers of
			/// the same raise would see the new value.
			/// </summary>
			public string Type;

			public CollectedResourceArgs(string type, long count)
			{
				Type = type;
				Count = count;
			}
		}

		/// <summary>
		/// Describes one evolution: which unit, the level reached, and the attack value that came
		/// with it.
		/// </summary>
		public class UnitEvolvedArgs
		{
			public readonly string UnitId;
			public readonly int Level;
			public readonly float ImprovedAttack;

			public UnitEvolvedArgs(string unitId, int level, float improvedAttack)
			{
				UnitId = unitId;
				Level = level;
				ImprovedAttack = improvedAttack;
			}
		}

		/// <summary>
		/// The fighting flag reports whether units are currently fighting in the given fight.
		/// </summary>
		public class UnitsFightingStatusChangedArgs
		{
			public readonly bool Fighting;
			public readonly Fight Fight;

			public UnitsFightingStatusChangedArgs(bool fighting, Fight fight)
			{
				Fighting = fighting;
				Fight = fight;
			}
		}

		public class TeamDpsRecomputedArgs
		{
			public readonly double Dps;

			public TeamDpsRecomputedArgs(double dps)
			{
				Dps = dps;
			}
		}

		public class UnitEvolveExpiredArgs
		{
			public readonly string UnitId;
			public readonly string ArtifactId;

			public UnitEvolveExpiredArgs(string unitId, string artifactId)
			{
				UnitId = unitId;
				ArtifactId = artifactId;
			}
		}

		/// <summary>
		/// Links the finished fight with the one that follows and records whether it was a grinding
		/// fight.
		/// </summary>
		public class FightFinishedArgs
		{
			public readonly int FightIndex;
			public readonly bool Grinding;
			public readonly Fight Fight;
			public readonly Fight NextFight;

			public FightFinishedArgs(int fightIndex, Fight fight, Fight nextFight, bool grinding)
			{
				FightIndex = fightIndex;
				Fight = fight;
				NextFight = nextFight;
				Grinding = grinding;
			}
		}

		public class ManualAttackArgs
		{
			public readonly int ComboCounter;

			public ManualAttackArgs(int comboCounter)
			{
				ComboCounter = comboCounter;
			}
		}

		/// <summary>
		/// Player-to-enemy hit; EnemyUnitDamageDealtArgs below holds the same fields with the roles
		/// reversed.
		/// </summary>
		public class PlayerUnitDamageDealtArgs
		{
			public readonly UnitManager.RuntimePlayerUnit SrcUnit;
			public readonly UnitManager.RuntimeEnemyUnit TargetUnit;
			public readonly double Damage;
			public readonly float ElementMultiplier;

			public PlayerUnitDamageDealtArgs(UnitManager.RuntimePlayerUnit srcUnit, UnitManager.RuntimeEnemyUnit targetUnit,
				double damage, float elementMultiplier)
			{
				SrcUnit = srcUnit;
				TargetUnit = targetUnit;
				Damage = damage;
				ElementMultiplier = elementMultiplier;
			}
		}

		public class EnemyUnitDamageDealtArgs
		{
			public readonly UnitManager.RuntimeEnemyUnit SrcUnit;
			public readonly UnitManager.RuntimePlayerUnit TargetUnit;
			public readonly double Damage;
			public readonly float ElementMultiplier;

			public EnemyUnitDamageDealtArgs(UnitManager.RuntimeEnemyUnit srcUnit, UnitManager.RuntimePlayerUnit targetUnit,
				double damage, float elementMultiplier)
			{
				SrcUnit = srcUnit;
				TargetUnit = targetUnit;
				Damage = damage;
				ElementMultiplier = elementMultiplier;
			}
		}
	}
}
