/*
 * Game actions a session can request. Each takes its arguments plus a callback that receives that
 * action's response type. Most actions answer with EmptyResponse; AddUnitToTeam, FightFinished and
 * ReturnFromIdle have their own response types. UnitManagementController relies on this callback
 * form to chain level-ups and to refresh the panel only after a response arrives.
 */
using System;
using System.Collections.Generic;

namespace Idle.User
{
    public interface ISessionActions
    {
        void StartGame(Action<EmptyResponse> onResponse);
        void AddUnitToTeam(string unitId, Action<AddUnitToTeamResponse> onResponse);
        void FightFinished(int fight, Action<FightFinishedResponse> onResponse);
        void FightLost(int fight, Action<EmptyResponse> onResponse);
        void FightStarted(int fight, Action<EmptyResponse> onResponse);
        void LevelUpUnit(string unitId, Action<EmptyResponse> onResponse);
        void UnlockUnit(string unitId, Action<EmptyResponse> onResponse);
        void AddCoins(double count, Action<EmptyResponse> onResponse);
        void AddResources(string type, double count, Action<EmptyResponse> onResponse);
        void ReturnFromIdle(long duration, Action<ReturnFromIdleResponse> onResponse);
        void EvolveUnit(string unitId, int level, Action<EmptyResponse> onResponse);
        void ExpireUnitEvolution(string unitId, Action<EmptyResponse> onResponse);
        void CancelGrindingFight(Action<EmptyResponse> onResponse);
        void BuyGeneralUpgrade(string generalUpgradeId, Action<EmptyResponse> onResponse);
        void BuyUnitUpgrade(string unitUpgradeId, string unitId, Action<EmptyResponse> onResponse);
        void HireUnits(string unitId, long count, Action<EmptyResponse> onResponse);
        void RecoverUnitsHP(List<string> unitIds, Action<EmptyResponse> onResponse);
        void SetUnitHP(string unitId, double hp, Action<EmptyResponse> onResponse);
        void KnockOutUnit(string unitId, Action<EmptyResponse> onResponse);
        void ReviveUnit(string unitId, Action<EmptyResponse> onResponse);
        void SetFightCheat(int fightIndex, Action<EmptyResponse> onResponse);
    }
}
