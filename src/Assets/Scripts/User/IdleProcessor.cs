/*
 * Simulates offline play to work out an idle reward. The idle time is capped, and team DPS, HP and
 * gold multipliers are cached once. Then a loop hands the current fight to a normal or boss
 * sub-processor, and both share one mutable FightProcessorContext: remaining time in ms, fight
 * index, accumulated reward, counters and flags. A won fight moves the index forward, while a lost
 * boss steps back one fight. A lost boss or the end of the fight list switches the normal
 * processor into a bulk mode that uses up the rest of the time. The loop ends when time runs out
 * or MaxIdleBattles fights are counted.
 */
using Idle.Data;
using System;
using Debug = UnityEngine.Debug;

namespace Idle.User
{
    public class IdleProcessor
    {
        private FightProcessorContext context;
        private readonly FightSubProcessor bossFightSubProcessor;
        private readonly FightSubProcessor normalFightSubProcessor;

        private double cachedTeamDpsForBossFight;
        private double cachedTeamDpsForNormalFight;
        private double cachedTeamHp;
        private double cachedGlobalGoldMultiplierNormalFight;
        private double cachedGlobalGoldMultiplierBossFight;

        public IdleProcessor()
        {
            bossFightSubProcessor = new BossFightSubProcessor();
            normalFightSubProcessor = new NormalFightSubProcessor();
        }

        public IdleReward ProcessIdle(long idleDuration, Player player, World world, Helper helper)
        {
            // MaxIdleTime is in hours, read from the session's world rather than the world
            // parameter; 8 hours caps idle time at 28,800,000 ms.
            idleDuration = Math.Min(idleDuration, (long)(Root.Instance.Session.World.Settings.MaxIdleTime * 60 * 60 * 1000));
            // This must run before the context is built, because the context's delegates read
            // these cached fields.
            CachedMostUsedStats(helper);
            context = new FightProcessorContext()
            {
                IdleDuration = idleDuration,
                Player = player,
                World = world,
                AccumulatedReward = new Resources(),
                Fight = player.Progress.Fight,
                GetTeamDps = ComputeTeamDps,
                GetFightExtraTime = ComputeBattleExtraTimeToCompensateTeamHP,
                GetFightReward = ComputeFightReward
            };
            // Terminal branches set IdleDuration to -1 to stop the loop. A fight that does not fit
            // in the remaining time leaves IdleDuration negative, which also stops it.
            while (context.IdleDuration > 0 && context.FightFinishedCounter < context.World.Settings.MaxIdleBattles)
            {
                GetCurrentFightProcessor(context).Process(context);
            }

            var idleReward = new IdleReward
            {
                Resources = context.AccumulatedReward,
                FightsJumped = context.Fight - player.Progress.Fight
            };
            Debug.Log("IdleProcessor - total reward " + idleReward.Resources);
            Debug.Log("IdleProcessor - fights jumped " + idleReward.FightsJumped);
            return idleReward;
        }

        private FightSubProcessor GetCurrentFightProcessor(FightProcessorContext context)
        {
            // Any fight type other than Normal goes to the boss processor.
            return (context.World.Fights[context.Fight].FightType == FightType.Normal) ? 
                normalFightSubProcessor : bossFightSubProcessor;
        }

        private double ComputeTeamDps(Fight fight)
        {
            // Any non-normal fight uses the DPS cached with FightType.NormalBoss.
            return (fight.FightType == FightType.Normal) ?
                cachedTeamDpsForNormalFight : cachedTeamDpsForBossFight;
        }

        private void CachedMostUsedStats(Helper helper)
        {
            cachedTeamDpsForBossFight = helper.ComputeTeamDPS(FightType.NormalBoss, true);
            cachedTeamDpsForNormalFight = helper.ComputeTeamDPS(FightType.Normal, true);
            cachedTeamHp = helper.ComputeTeamHP();
            cachedGlobalGoldMultiplierNormalFight = helper.Multiplicators.GetGlobalGoldRewardMultiplicator(FightType.Normal);
            cachedGlobalGoldMultiplierBossFight = helper.Multiplicators.GetGlobalGoldRewardMultiplicator(FightType.NormalBoss);
        }

        private double ComputeBattleExtraTimeToCompensateTeamHP(Fight fight)
        {
            // If team HP divided by enemy DPS is below the threshold, the gap times the number of
            // units is added; e.g. 100 / 20 = 5 against a threshold of 8 with 4 units gives 12 s.
            double timeToBeatFight = (cachedTeamHp / fight.EnemyDPS);
            double extraTime = 0;
            if (timeToBeatFight < context.World.Settings.IdleExtraTimeTreshold)
            {
                extraTime = (context.World.Settings.IdleExtraTimeTreshold - timeToBeatFight) * context.Player.Team.Units.Count;
            }
            return extraTime;
        }

        private Resources ComputeFightReward(Fight fight, int fightsWon)
        {
            // The whole reward is multiplied by the number of fights won, but only gold gets the
            // cached gold multiplier.
            Resources resources = fight.Reward.Multiply(fightsWon);

            resources.Gold *= (fight.FightType == FightType.Normal) ? 
                cachedGlobalGoldMultiplierNormalFight : cachedGlobalGoldMultiplierBossFight;

            return resources;
        }
    }

    /// <summary>
    /// Mutable state shared by the sub-processors and IdleProcessor for one ProcessIdle run;
    /// IdleDuration is in milliseconds.
    /// </summary>
    class FightProcessorContext
    {
        public long IdleDuration;
        public int Fight;
        public Player Player;
        public World World;
        public Func<Fight, double> GetTeamDps;
        public Func<Fight, double> GetFightExtraTime;
        public Func<Fight, int, Resources> GetFightReward;
        public Resources AccumulatedReward;
        /// <summary>
        /// Both flags switch NormalFightSubProcessor to its bulk branch, which farms the current
        /// fight for the rest of the time.
        /// </summary>
        public bool GameFinished;
        public bool BossFightLost;
        public int FightFinishedCounter = 0;
    }

    abstract class FightSubProcessor
    {
        public abstract void Process(FightProcessorContext context);
    }

    class BossFightSubProcessor : FightSubProcessor
    {
        public override void Process(FightProcessorContext context)
        {
            Debug.Log("IdleProcessor - Process boss fight " + context.Fight);
            Fight fight = context.World.Fights[context.Fight];
            float battleTimeLimit = context.World.Settings.BossFightTimeLimit;
            // The full time limit in seconds is charged up front, whether the boss is won or lost.
            context.IdleDuration -= (long)(battleTimeLimit * 1000);
            if (context.IdleDuration < 0)
            {
                Debug.Log("no time to finish bossfight " + context.Fight);
                return;
            }

            double extraTime = context.GetFightExtraTime(fight);
            double timeToBeatFight = fight.BossHP / context.GetTeamDps(fight);
            double overalBattleTime = timeToBeatFight + extraTime;

            Debug.Log("Battle time overal " + overalBattleTime + " = " + timeToBeatFight + " + " + extraTime);
            // A boss is won only if the kill time plus extra time is strictly under the limit.
            if (overalBattleTime < battleTimeLimit)
            {
                var reward = context.GetFightReward(fight, 1);
                context.AccumulatedReward.Add(reward);
                context.FightFinishedCounter++;

                Debug.Log("Finishing BOSS fight " + context.Fight + " in " + overalBattleTime + " seconds ");
                if (context.Fight < context.World.Fights.Count - 1)
                {
                    context.Fight++;
                }
                else
                {
                    // we won the game, skip to the end, finish
                    context.GameFinished = true;

                    // At the last fight, the remaining time is filled with repeats at the time
                    // limit each, capped by the battles left; e.g. 95,000 ms left with a 30 s
                    // limit gives 3.
                    double boostFightCount = Math.Floor(context.IdleDuration / (double)(battleTimeLimit * 1000));
                    boostFightCount = Math.Min(context.World.Settings.MaxIdleBattles - context.FightFinishedCounter, boostFightCount);
                    reward = context.GetFightReward(fight, (int)boostFightCount);
                    context.AccumulatedReward.Add(reward);

                    context.IdleDuration = -1;
                }
            }
            else
            {
                Debug.Log("Lossing BOSS fight " + context.Fight);
                // Steps back to the previous fight, which the next pass runs in bulk mode.
                context.Fight--;
                context.BossFightLost = true;
            }
        }
    }

    class NormalFightSubProcessor : FightSubProcessor
    {
        public override void Process(FightProcessorContext context)
        {
            Debug.Log("IdleProcessor - Process normal fight " + context.Fight);
            Fight fight = context.World.Fights[context.Fight];

            double timeToBeatFight = fight.BossHP / context.GetTeamDps(fight);
            double extraTime = context.GetFightExtraTime(fight);
            double overalBattleTime = timeToBeatFight + extraTime;
            Debug.Log("Battle time overal " + overalBattleTime + " = " + timeToBeatFight + " + " + extraTime);

            // Fight time is converted from seconds to milliseconds before it is taken from the
            // remaining time.
            long fightTime = (long)(overalBattleTime * 1000);
            context.IdleDuration -= fightTime;
            if (context.IdleDuration < 0)
            {
                Debug.Log("No time to finish normal fight " + context.Fight + " it would take " + overalBattleTime/60 + " minutes");
                return;
            }

            if (context.BossFightLost || context.GameFinished)
            {
                // Repeats this fight as many times as the remaining time allows, capped by the
                // battles left; e.g. 60,000 ms left at 7,000 ms per fight gives 8.
                double numberOfFights = Math.Floor(context.IdleDuration / (double)fightTime);
                int fightsLeftUntilMax = context.World.Settings.MaxIdleBattles - context.FightFinishedCounter;
                numberOfFights = Math.Min(fightsLeftUntilMax, numberOfFights);

                var resources = context.GetFightReward(fight, (int)numberOfFights);
                context.AccumulatedReward.Add(resources);
                context.FightFinishedCounter++;//avoid skipping "too many" fights

                context.IdleDuration = -1; //"eat" rest of the time, we will have boss to beat anyway

                Debug.Log("Finishing rest of NORMAL fights " + numberOfFights + "x");
                Debug.Log("Adding reward " + resources);
            }
            else
            {
                var reward = context.GetFightReward(fight, 1);
                context.AccumulatedReward.Add(reward);
                context.FightFinishedCounter++;

                Debug.Log("Finishing NORMAL fight " + context.Fight + " in " + overalBattleTime + " sec");
                if (context.Fight < context.World.Fights.Count - 1)
                {
                    context.Fight++;
                }
                else
                {
                    // The index stays on the last fight, so the next pass runs it again in bulk
                    // mode.
                    context.GameFinished = true;
                }
            }
        }
    }
}
