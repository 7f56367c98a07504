/*
 * Collects per-fight play statistics and reports them through Unity Analytics. Battle handlers
 * count hits, misses and the best combo into one shared FightStatistic. HandleFightStarted resets
 * it, and HandleFightFinished reads it together with player gold, team DPS, team averages and
 * upgrade counts to send a level-complete event keyed by fight index. A lost fight sends a
 * level-fail event with just the index, and Track forwards any named custom event unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Idle.Battle;
using Idle.Data;
using Idle.User;
using Idle.Vis;
using UnityEngine;
using UnityEngine.Analytics;

namespace Idle.Services
{
    public class IdleUnityAnalytics : Brivabex.Sl.Service, IIdleAnalytics, Brivabex.Sl.IAnalyticService
    {
        /// <summary>
        /// Counters for the current fight; the one instance is reused and reset by Clear rather
        /// than replaced.
        /// </summary>
        private class FightStatistic
        {
            public int HitCount;
            public int MissCount;
            public int MaxSwipesInRow;
            public long StartTime;

            public FightStatistic()
            {
                Clear();
            }

            public void Clear()
            {
                HitCount = 0;
                MissCount = 0;
                MaxSwipesInRow = 0;
                StartTime = TimeUtils.UnixTimeNowMilliseconds();
            }
        }

        private FightStatistic fightStatistic;
        /// <summary>
        /// Reused for every level-complete event; it is cleared before filling because
        /// Dictionary.Add throws on a key that is already present.
        /// </summary>
        private Dictionary<string, object> parametersDict;

        protected override void AwakeMe()
        {
            fightStatistic = new FightStatistic();
            parametersDict = new Dictionary<string, object>();

            // Subscribes to the root's quit and pause events when the service wakes.
            Root.Instance.ApplicationQuit += HandleApplicationQuit;
            Root.Instance.ApplicationPause += HandleApplicationPause;
        }

        #region IIdleAnalytics implementation

        public void HandleFightFinished(BattleEvents.FightFinishedArgs args)
        {
            parametersDict.Clear();
            parametersDict.Add("hits", this.fightStatistic.HitCount);
            parametersDict.Add("miss", this.fightStatistic.MissCount);
            parametersDict.Add("combos", this.fightStatistic.MaxSwipesInRow);
            // Gold is rounded to a whole number, so 1234.6 is sent as 1235.
            parametersDict.Add("coins", System.Math.Round(Root.Instance.Session.Player.Account.Resources.Gold, 0));
            parametersDict.Add("dps", System.Math.Round(Root.Instance.Session.Helper.ComputeTeamDPS(args.Fight.FightType, true)));
            // Team average army: for units with army 4, 5 and 9, the sum 18 over a count of 3
            // gives 6; alevel below is worked out the same way from Level.
            parametersDict.Add(
                "aarmy",
                Root.Instance.Session.Player.Team.Units.Sum(x => x.Army) /
                Root.Instance.Session.Player.Team.Units.Count);
            parametersDict.Add(
                "alevel",
                Root.Instance.Session.Player.Team.Units.Sum(x => x.Level) /
                Root.Instance.Session.Player.Team.Units.Count);
            parametersDict.Add(
                "generalUpgrades",
                Root.Instance.Session.Player.GeneralUpgrades.Count);
            parametersDict.Add(
                "unitUpgrades",
                Root.Instance.Session.Player.Team.Units.Sum(x => x.Upgrades.Count));
            
            // The event is numbered by FightIndex from the finish arguments, not by any counter
            // kept here.
            AnalyticsEvent.LevelComplete(args.FightIndex, parametersDict);
        }

        public void HandleFightStarted(BattleEvents.FightStartedArgs args)
        {
            // Starts a fresh tally and start time, so the statistics sent at finish cover only
            // this fight.
            this.fightStatistic.Clear();
        }

        public void HandleFightLost(int index)
        {
            AnalyticsEvent.LevelFail(index);
        }

        public void HandleArtifactCollected(string id)
        {
            // Collecting an artifact, gold or a resource counts as a hit, as does a manual attack.
            this.fightStatistic.HitCount++;
        }

        public void HandleGoldCollected(BattleEvents.CollectedRewardArgs args)
        {
            this.fightStatistic.HitCount++;
        }

        public void HandleResourceCollected(BattleEvents.CollectedResourceArgs args)
        {
            this.fightStatistic.HitCount++;
        }

        public void HandleUnitLevelUp(SessionEvents.UnitLeveledUpArgs args)
        {
        }

        public void HandleUnitHired(SessionEvents.UnitsHiredArgs args)
        {
        }

        public void HandleUnitUpgradeBought(SessionEvents.UnitUpgradeBoughtArgs args)
        {
        }

        public void HandleGeneralUpgradeBought(SessionEvents.GeneralUpgradeAddedArgs args)
        {
        }

        void HandleApplicationPause(bool state)
        {

        }

        void HandleApplicationQuit()
        {

        }

        #endregion

        public void HandleManualAttack(BattleEvents.ManualAttackArgs args)
        {
            // Keeps the highest combo seen this fight: counters arriving as 3, 5 and then 2 leave
            // 5.
            this.fightStatistic.MaxSwipesInRow = System.Math.Max(this.fightStatistic.MaxSwipesInRow, args.ComboCounter);
            this.fightStatistic.HitCount++;
        }

        public void Track(string name, Dictionary<string, object> parameters)
        {
            // Passes the name and parameters straight to Unity's custom event with no change.
            Analytics.CustomEvent(name, parameters);
        }

        public void HandleArrowMiss()
        {
            this.fightStatistic.MissCount++;
        }
    }
}
