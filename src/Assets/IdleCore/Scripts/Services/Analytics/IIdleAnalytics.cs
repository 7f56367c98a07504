/*
 * Defines an analytics sink with one handler per battle event (fight started, finished or lost,
 * gold and resources collected, manual attack, arrow miss) and per session event (level-up, hire,
 * unit and general upgrades). Most handlers take the matching BattleEvents or SessionEvents
 * argument type, a lost fight comes only as an int and an artifact only as its id.
 */
using Idle.Battle;
using Idle.User;

namespace Idle.Services
{
    public interface IIdleAnalytics
    {
        void HandleFightFinished(BattleEvents.FightFinishedArgs args);
        void HandleFightStarted(BattleEvents.FightStartedArgs args);
        void HandleFightLost(int index);
        void HandleArtifactCollected(string id);
        void HandleGoldCollected(BattleEvents.CollectedRewardArgs args);
        void HandleResourceCollected(BattleEvents.CollectedResourceArgs args);
        void HandleUnitLevelUp(SessionEvents.UnitLeveledUpArgs args);
        void HandleUnitHired(SessionEvents.UnitsHiredArgs args);
        void HandleUnitUpgradeBought(SessionEvents.UnitUpgradeBoughtArgs args);
        void HandleGeneralUpgradeBought(SessionEvents.GeneralUpgradeAddedArgs args);
        void HandleManualAttack(BattleEvents.ManualAttackArgs args);
        void HandleArrowMiss();
    }
}
