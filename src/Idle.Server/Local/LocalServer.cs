/*
 * Handles game requests locally rather than over the network. Initialize builds a prefs-backed
 * database that holds the world, wraps it with Tools in one shared RequestContext, and registers a
 * handler for each supported request type. ReceiveRequest finds the handler by the request's
 * runtime type, lets it build the response, saves the database when the request asks for it, and
 * then passes the response to the callback. Initialize must run before any request, because the
 * handler table and tools are only created there. SyncWithServer sends a profile fetch to a remote
 * server using stored profile and session keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brivabex;
using Idle.Data;
using Net;
using Net.Actions;
using UnityEngine;

namespace Idle.Server.Local
{
    public class LocalServer : MonoGod, IServer
    {
        [SerializeField] private ServerConnection serverConnection;
        /// <summary>
        /// Keyed by exact request type and filled in Initialize, so it is null until Initialize has
        /// run.
        /// </summary>
        private Dictionary<Type, ServerRequestHandler> requestHandlers;
        /// <summary>
        /// Sent as the profile key when prefs hold no stored profileKey.
        /// </summary>
        private string profileKey = "new";
        private string sessionKey = string.Empty;
        private IDb db;
        private Tools tools;

        public IEnumerator Initialize(IPrefs prefs, World world)
        {
            var json = Utils.DefaultJsonSerializer;
            db = new SimpleDb(prefs);
            db.AddEntity(Const.DbEntity.World, world, true);
            db.Load();

            tools = new Tools(db, prefs);
            var context = new RequestContext(db, tools);
            // Every handler shares the same context and serializer, so they all read and write the
            // one database. Assigning the same type twice would replace the earlier handler.
            requestHandlers = new Dictionary<Type, ServerRequestHandler>();
            requestHandlers[typeof(AddUnitRequest)] = new AddUnitRequestHandler(context, json);
            requestHandlers[typeof(FinishFightRequest)] = new FinishFightRequestHandler(context, json);
            requestHandlers[typeof(LevelUpUnitRequest)] = new LevelUpUnitRequestHandler(context, json);
            requestHandlers[typeof(StartGameRequest)] = new StartGameRequestHandler(context, json);
            requestHandlers[typeof(AddCoinsRequest)] = new AddCoinsRequestHandler(context, json);
            requestHandlers[typeof(ReturnFromIdleRequest)] = new ReturnFromIdleHandler(context, json);
            requestHandlers[typeof(FightProgressChangedRequest)] = new FightProgressChangedRequestHandler(context, json);
            requestHandlers[typeof(EvolveUnitRequest)] = new EvolveUnitRequestHandler(context, json);
            requestHandlers[typeof(UnitEvolutionExpiredRequest)] = new UnitEvolutionlExpiredRequestHandler(context, json);
            requestHandlers[typeof(LostFightRequest)] = new LostFightRequestHandler(context, json);
            requestHandlers[typeof(FightStartedRequest)] = new FightStartedRequestHandler(context, json);
            requestHandlers[typeof(CancelGrindingFightRequest)] = new CancelGrindingFightRequestHandler(context, json);
            requestHandlers[typeof(UnlockUnitRequest)] = new UnlockUnitRequestHandler(context, json);
            requestHandlers[typeof(BuyGeneralUpgradeRequest)] = new BuyGeneralUpgradeRequestHandler(context, json);
            requestHandlers[typeof(BuyUnitUpgradeRequest)] = new BuyUnitUpgradeRequestHandler(context, json);
            requestHandlers[typeof(HireUnitsRequest)] = new HireUnitsRequestHandler(context, json);
            requestHandlers[typeof(AddResourcesRequest)] = new AddResourcesRequestHandler(context, json);
            requestHandlers[typeof(RecoverUnitsHPRequest)] = new RecoverUnitsHPRequestHandler(context, json);
            requestHandlers[typeof(SetUnitHPRequest)] = new SetUnitHPRequestHandler(context, json);
            requestHandlers[typeof(KnockedOutUnitRequest)] = new KnockOutUnitRequestHandler(context, json);
            requestHandlers[typeof(ReviveUnitRequest)] = new ReviveUnitRequestHandler(context, json);
            requestHandlers[typeof(SetFightCheatRequest)] = new SetFightCheatRequestHandler(context, json);
            // Nothing here waits, so the coroutine finishes on its first step.
            yield break;
        }

        public void ReceiveRequest(ActionRequest request, Action<ServerResponse> resp)
        {
            // GetType matches only the exact registered class, so a subclass of a registered
            // request type is not found here.
            if (requestHandlers.TryGetValue(request.GetType(), out var handler))
            {
                var response = handler.Handle(request);
                // Saving comes before the callback, so the response is delivered only after
                // db.Save has run.
                if (request.SaveDb) Save();
                resp(response);
            }
            else
            {
                // For unknown types this throws, and the callback is never called.
                throw new RequestNotSupported("Request of type " + request.GetType() + " is not supported");
            }
        }

        public void Save()
        {
            db.Save();
        }

        IEnumerator SyncWithServer()
        {
            // The session key is read only when a profile key is stored. Otherwise the defaults
            // "new" and an empty session key are sent.
            if (tools.Prefs.HasKey("profileKey"))
            {
                profileKey = tools.Prefs.GetString("profileKey");
                sessionKey = tools.Prefs.GetString("sessionKey");
            }

            var batchRequest = new ServerBatchRequest(profileKey, sessionKey);
            batchRequest.AddAction(new GetProfileNetAction());
            // The serialized text is used only to log its length; the batch object itself is what
            // gets sent.
            string requestData = batchRequest.Serialize();
            Debug.Log(string.Format("Client request: {0} chars", requestData == null ? 0 : requestData.Length));
            serverConnection.Initialize(UrlConst.GetServerUrl());

            yield return StartCoroutine(serverConnection.SendRequestBatch(batchRequest));
        }
    }
}
