/*
 * Runs a sequence of fights from World.Fights, with fightIndex selecting the current one. Init
 * builds the slide component, artifact manager and unit manager, forwards unit manager events to
 * BattleEvents, and starts the first fight. Update then advances timed operations, artifact
 * expiry, the slider, the units and, for non-normal fights, a boss countdown. Killing all enemies
 * advances fightIndex unless grinding, forced grinding or the last fight repeats it, and a lost
 * boss fight steps back one. Each StartFight disables attacking, clears pending timed operations
 * and schedules attacking to begin after a delay.
 */
using Idle.Battle.Modes;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Idle.Data;
using Idle.User;
using Idle.Battle.Art;
using static Idle.Battle.UnitManager;

namespace Idle.Battle
{
    /// <summary>
    /// Accumulates frame time and wraps it back to zero once it passes interval.
    /// </summary>
    public class AutoClicker
    {
        private IBattle battle;
        private float interval;
        private float time;

        public AutoClicker(float interval, IBattle battle)
        {
            this.interval = interval;
            this.battle = battle;
        }

        public void Update(float dt)
        {
            time += dt;
            if(time > interval)
            {
                time = 0;
            }
        }
    }

    /// <summary>
    /// Shared by the battle, the artifact manager and the generators to reach the battle, the world
    /// data and the player.
    /// </summary>
    public class BattleContext
    {
        public IBattle Battle;
        public World World;
        public Player Player;
    }

    public class Battle : IBattle
    {
        public BattleEvents Actions { get; set; }
        public BattleVariableOverrider Overriders { get { return overriders; } }

        private BattleContext context;

        private SlideComponent slideComponent;
        private ArtifactManager artifactManager;

        private UnitManager unitManager;

        int fightIndex;
        float bossTimer;
        bool unitAttacking;

        List<TimedOperation> timedOperations;

        BattleVariableOverrider overriders;

        private World world { get { return context.World; } }
        private Player player { get { return context.Player; } }

        public Battle()
        {
            Actions = new BattleEvents();
            timedOperations = new List<TimedOperation>();
            overriders = new BattleVariableOverrider();
        }

        public void Init(BattleContext context)
        {
            this.context = context;
            // Resumes at the fight stored in the player's progress.
            fightIndex = context.Player.Progress.Fight;
            slideComponent = new SlideComponent(context, context.World.ArrowSettings["GeneralArrow"]);
            artifactManager = new ArtifactManager(context, this);


            unitManager = new UnitManager(context, new TargetingProcessor(5));

            // Handlers are attached before StartBattle and StartFight so that events raised while
            // units are created reach BattleEvents.
            unitManager.PlayerUnitDealtDamage += Actions.CallPlayerDamageDealt;
            unitManager.EnemyUnitDealtDamage += Actions.CallEnemyUnitDamageDealt;
            unitManager.PlayerAttackStarted += Actions.CallPlayerUnitAttackStarted;
            unitManager.EnemyAttackStarted += Actions.CallEnemyUnitAttackStarted;
            unitManager.PlayerUnitCreated += Actions.CallRuntimePlayerUnitCreated;
            unitManager.EnemyUnitCreated += Actions.CallRuntimeEnemyUnitCreated;
            unitManager.PlayerUnitKnockedOut += Actions.CallPlayerUnitKnockedOut;
            unitManager.PlayerUnitRevived += Actions.CallPlayerUnitRevived;
            unitManager.EnemyUnitKilled += HandleEnemyKilled;
            unitManager.TotalDamageDealtChanged += Actions.CallTotalDamageDealtChanged;
            unitManager.AllEnemiesKilled += HandleAllEnemiesKilled;

            // Every slider reward hit reaches the artifact manager, which ignores it unless
            // artifact collecting is running.
            slideComponent.RewardHit += artifactManager.HandleArtifactCollected;

            Actions.TotalDamageChanged += InternalBossHPChanged;

            // Detached again in Quit.
            Root.Instance.Session.Events.UnitAdded += HandleUnitAdded;

            Actions.CallTeamDpsRecomputed(Root.Instance.Session.Helper.ComputeTeamDPS(CurrentFight().FightType, true));

            StartBattle();
            StartFight(context.World.Settings.DelayFirstFight);
        }

        private void HandleUnitAdded(SessionEvents.UnitAddedArgs args)
        {
            unitManager.HandleUnitAdded(args.UnitInstance);
        }

        public void ActivateArtifactCollecting(string unitId)
        {
            // A null id ends artifact collecting.
            if (unitId == null)
            {
                artifactManager.DeactivateArtifactCollecting();
            }
            else
            {
                if (artifactManager.CanActivateArtifactCollecting(unitId))
                {
                    var artifactGenerator = artifactManager.CreateRewardGenerator(unitId);
                    var teamUnits = context.Player.Team.Units;
                    var unitsIndex = teamUnits.FindIndex(x => x.Id == unitId);
                    var unit = teamUnits[unitsIndex];
                    var settings = world.ArrowSettings[unit.Definition.Arrow];

                    slideComponent.SetRewardGenerator(artifactGenerator, settings);

                    // Removing before adding keeps a single subscription even if activation
                    // repeats; DeactivateArtifactCollecting also clears the event.
                    artifactManager.ArtifactCounterChanged -= slideComponent.HandleRewardCounterChanged;
                    artifactManager.ArtifactCounterChanged += slideComponent.HandleRewardCounterChanged;

                    // Called after the handler is attached because activation raises
                    // ArtifactCounterChanged at once.
                    artifactManager.ActivateArtifactCollecting(unitId, artifactGenerator);
                }
            }
        }

        public void DeactivateArtifactCollecting()
        {
            var normalArrowSettings = world.ArrowSettings["GeneralArrow"];
            var rewardGenerator = new GeneralGenerator(normalArrowSettings, context);
            slideComponent.SetRewardGenerator(rewardGenerator, normalArrowSettings);
            rewardGenerator.Start();
        }

        public void ManualAttack(int comboCounter)
        {
            if (overriders.ManualAttackEnabled)
            {
                unitManager.DealLightningSpellDamage(comboCounter);
                Actions.CallManualAttack(comboCounter);
            }
        }

        public void Miss()
        {
            Actions.CallMiss();
        }

        public void CoinsFromSlidingHit()
        {
            // Example: fight gold 200 with SliderGoldMultiplier 0.1 gives 20, which is then scaled
            // by the session's sliding multiplicator.
            var slidingHitGold = CurrentFight().Reward.Gold * CurrentFight().SliderGoldMultiplier;
            Actions.CallCollectArrowReward(slidingHitGold * Root.Instance.Session.Helper.Multiplicators.GetCoinsFromSlidingMultiplicator());
        }

        public void ResourceFromSlidingHit(string type, long count)
        {
            Actions.CallCollectArrowResource(type, count);
        }

        public Fight CurrentFight()
        {
            return world.Fights[fightIndex];
        }

        public Fight NextFight()
        {
            // Returns null when the current fight is the last one.
            return fightIndex < world.Fights.Count - 1 ? world.Fights[fightIndex + 1] : null; 
        }

        public EnemyDefinition CurrentEnemy()
        {
            // A fight with a boss visual shows that enemy; otherwise the first dummy visual stands
            // for the fight.
            var bossId = world.Fights[fightIndex].BossVisual;
            if (!string.IsNullOrEmpty(bossId))
            {
                return world.Enemies[bossId];
            }
            return world.Enemies[world.Fights[fightIndex].DummyVisualList[0]];
        }

        public void Quit()
        {
            Root.Instance.Session.Events.UnitAdded -= HandleUnitAdded;
        }

        public void LeaveGrindingFight()
        {
            Dbg.Get().Assert(context.Player.Progress.Grinding, "Cannot start boss fight, not grinding");

            Actions.CallLeaveGrindingFight(fightIndex);

            // Moves on to the next fight after leaving the grinding one.
            fightIndex++;
            StartFight(context.World.Settings.DelayBetweenFights);
        }

        public void LeaveBattle()
        {
            // The assert only reports; the check below still guards the normal-fight case.
            Dbg.Get().Assert(CurrentFight().FightType != FightType.Normal, "Leave battle not supported for normal missions");

            if (CurrentFight().FightType != FightType.Normal)
            {
                BossFightLost();
            }
        }

        public void Update(float dt)
        {
            // Walking backwards and nulling finished operations, then removing them after the
            // loop, keeps the list's length fixed while it is iterated.
            for (var i = timedOperations.Count - 1; i >= 0; i--)
            {
                if (timedOperations[i].Update(dt))
                {
                    timedOperations[i] = null;
                }
            }
            timedOperations.RemoveAll(x => x == null);

            // Expired artifacts are checked every frame against the wall clock, not against dt.
            artifactManager.CheckExpiredArtifacts(context.Player.Team.Units);

            slideComponent.Update(dt);

            unitManager.Update(dt);

            // Attacking needs both the fight's start delay to have passed and the overrider to
            // allow it, and the boss timer only runs while both hold.
            if (CanUnitsAttack())
            {
                unitManager.UpdateAttacking(dt);

                if (CurrentFight().FightType != FightType.Normal)
                {
                    // Clamped at zero so the reported time never goes negative.
                    bossTimer = Math.Max(0, bossTimer - dt);

                    Actions.CallBossFightTimeChanged(bossTimer, context.World.Settings.BossFightTimeLimit);

                    if (bossTimer <= 0)
                    {
                        BossFightLost();
                    }
                }
            }
        }

        bool CanUnitsAttack()
        {
            return unitAttacking && Overriders.PlayerUnitsAttacking;
        }

        private void BossFightLost()
        {
            Actions.CallFightLost(fightIndex);

            // Example: losing the boss fight at index 4 restarts fight 3.
            fightIndex--;
            StartFight(context.World.Settings.DelayBetweenFights);
        }

        private void HandleEnemyKilled(RuntimeEnemyUnit runtimeEnemy, int totalEnemies, int enemiesLeft)
        {
            double goldPerDummy = 0;
            if (runtimeEnemy.Boss)
            {
                goldPerDummy = CurrentFight().Reward.Gold;
            }
            else
            {
                // Example: fight gold 100 split over 4 dummies gives 25 per dummy, while a boss
                // gets the whole 100; coins are then multiplied and truncated to a long.
                goldPerDummy = CurrentFight().Reward.Gold / CurrentFight().DummyCount;
            }

            long coins = (long)(goldPerDummy * Root.Instance.Session.Helper.Multiplicators.GetGlobalGoldRewardMultiplicator(CurrentFight().FightType));

            Actions.CallTimeLineCoins(coins);

            // The event receives the gold before the global multiplier.
            Actions.CallRuntimeEnemyKilled(runtimeEnemy, totalEnemies, enemiesLeft, goldPerDummy);
        }

        private void HandleAllEnemiesKilled()
        {
            Actions.CallFightFinished(fightIndex, CurrentFight(), NextFight(), context.Player.Progress.Grinding);

            // Example: with 10 fights, index 9 is the last, so BattleFinished is raised and fight
            // 9 is replayed.
            var allFightsFinished = fightIndex >= world.Fights.Count - 1;
            if(allFightsFinished)
            {
                Actions.CallBattleFinished();
            }

            if (context.Player.Progress.Grinding || Overriders.ForceGrinding || allFightsFinished)
            {
                StartFight(context.World.Settings.DelayBetweenFights);
            }
            else
            {
                fightIndex++;

                StartFight(context.World.Settings.DelayBetweenFights);
            }
        }

        private void StartBattle()
        {
            unitManager.StartNewBattle();

            Actions.CallBattleStarted(fightIndex);
        }

        private void StartFight(float delay)
        {
            // Attacking stays off until the delayed operation below fires, and clearing pending
            // operations drops any left from the previous fight.
            unitAttacking = false;
            timedOperations.Clear();

            Actions.CallFightStarted(
                fightIndex, 
                context.World.Fights.Count, 
                context.World.Fights[fightIndex], 
                context.World.Fights[fightIndex].BossHP, 
                context.Player.Progress.Grinding, 
                CurrentEnemy()); 

            unitManager.CreateUnitsForFight(CurrentFight());

            Actions.CallUnitsFightingStatusChanged(false, CurrentFight());

            // After delay seconds, units start attacking and listeners are told.
            timedOperations.Add(new TimedOperation(delay, () => {
                unitAttacking = true;
                Actions.CallUnitsFightingStatusChanged(true, CurrentFight());
            }, false));

            timedOperations.Add(new TimedOperation(1, () => 
            {
                Actions.CallTeamDpsRecomputed(Root.Instance.Session.Helper.ComputeTeamDPS(CurrentFight().FightType, true));
            }, true));

            if (CurrentFight().FightType != FightType.Normal)
            {
                // Only non-normal fights get the boss countdown, reset to its full limit at every
                // start.
                bossTimer = context.World.Settings.BossFightTimeLimit;
            }
        }

        private void InternalBossHPChanged(BattleEvents.TotalDealtDamageArgs args)
        {
        }
    }
}
