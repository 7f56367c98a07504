/*
 * Turns each player action into a request object and sends it through a shared local server
 * connection, handing the reply to the caller's callback. Every public method only builds its
 * request from its arguments and delegates to ProcessActionRequest. That method casts the untyped
 * reply to the response type the caller asked for. No state is kept besides the connection given
 * to the constructor.
 */
using System;
using System.Collections.Generic;
using Idle.Server;

namespace Idle.User
{
    public class ServerSessionActions : ISessionActions
    {
        /// <summary>
        /// Every request goes through this one connection; it is set once in the constructor and
        /// never replaced.
        /// </summary>
        private readonly LocalServerConnection connection;


        public ServerSessionActions(LocalServerConnection connection)
        {
            this.connection = connection;
        }


        /// <summary>
        /// Sends a request with no arguments; the callback is typed to EmptyResponse, so only an
        /// acknowledgement is expected back.
        /// </summary>
        public void StartGame(Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new StartGameRequest(), onResponse);
        }


        /// <summary>
        /// One of the few actions with its own response type; the reply is cast to
        /// AddUnitToTeamResponse before the callback runs.
        /// </summary>
        public void AddUnitToTeam(string unitId, Action<AddUnitToTeamResponse> onResponse)
        {
            ProcessActionRequest(new AddUnitRequest(unitId), onResponse);
        }


        /// <summary>
        /// The fight number is forwarded unchecked; FightLost and FightStarted build their requests
        /// from it the same way, but only this one expects a FightFinishedResponse.
        /// </summary>
        public void FightFinished(int fight, Action<FightFinishedResponse> onResponse)
        {
            ProcessActionRequest(new FinishFightRequest(fight), onResponse);
        }


        public void FightLost(int fight, Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new LostFightRequest(fight), onResponse);
        }


        public void FightStarted(int fight, Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new FightStartedRequest(fight), onResponse);
        }


        public void LevelUpUnit(string unitId, Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new LevelUpUnitRequest(unitId), onResponse);
        }


        public void UnlockUnit(string unitId, Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new UnlockUnitRequest(unitId), onResponse);
        }


        /// <summary>
        /// The amount is a double and is forwarded as is; no sign or range check happens here.
        /// </summary>
        public void AddCoins(double count, Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new AddCoinsRequest(count), onResponse);
        }


        public void AddResources(string type, double count, Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new AddResourcesRequest(type, count), onResponse);
        }


        /// <summary>
        /// The duration is a long forwarded unchanged to the request, and the reply arrives as a
        /// ReturnFromIdleResponse.
        /// </summary>
        public void ReturnFromIdle(long duration, Action<ReturnFromIdleResponse> onResponse)
        {
            ProcessActionRequest(new ReturnFromIdleRequest(duration), onResponse);
        }


        public void FightProgressChanged(double totalDamage, Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new FightProgressChangedRequest(totalDamage), onResponse);
        }


        public void EvolveUnit(string unitId, int level, Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new EvolveUnitRequest(unitId, level), onResponse);
        }


        public void ExpireUnitEvolution(string unitId, Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new UnitEvolutionExpiredRequest(unitId), onResponse);
        }


        public void CancelGrindingFight(Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new CancelGrindingFightRequest(), onResponse);
        }


        public void BuyGeneralUpgrade(string generalUpgradeId, Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new BuyGeneralUpgradeRequest(generalUpgradeId), onResponse);
        }


        public void BuyUnitUpgrade(string unitUpgradeId, string unitId, Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new BuyUnitUpgradeRequest(unitUpgradeId, unitId), onResponse);
        }


        public void HireUnits(string unitId, long count, Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new HireUnitsRequest(unitId, count), onResponse);
        }


        /// <summary>
        /// The list reference is handed to the request constructor; an empty or null list is not
        /// rejected here.
        /// </summary>
        public void RecoverUnitsHP(List<string> unitIds, Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new RecoverUnitsHPRequest(unitIds), onResponse);
        }


        public void SetUnitHP(string unitId, double hp, Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new SetUnitHPRequest(unitId, hp), onResponse);
        }


        public void KnockOutUnit(string unitId, Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new KnockedOutUnitRequest(unitId), onResponse);
        }

        public void ReviveUnit(string unitId, Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new ReviveUnitRequest(unitId), onResponse);
        }

        public void SetFightCheat(int fightIndex, Action<EmptyResponse> onResponse)
        {
            ProcessActionRequest(new SetFightCheatRequest(fightIndex), onResponse);
        }


        /// <summary>
        /// Shared bridge for all actions: the connection's callback yields a base-typed reply, and
        /// the as cast converts it to T, so a reply of another type reaches onResponse as null
        /// rather than throwing.
        /// </summary>
        private void ProcessActionRequest<T>(ActionRequest request, Action<T> onResponse) where T : ActionResponse
        {
            connection.Send(request, resp => onResponse(resp as T));
        }
    }
}
