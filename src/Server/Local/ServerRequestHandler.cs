/*
 * Base for locally handled server actions: Handle forwards to CustomHandle, which subclasses
 * override. Helpers read Player and World from the request context's database and build Ok
 * responses whose values can be turned into JSON strings.
 */
using System.Collections.Generic;
using Brivabex;
using Idle.Data;
using Idle.User;

namespace Idle.Server.Local
{
    public abstract class ServerRequestHandler
    {
        protected readonly IJsonSerializer Serializer;
        protected readonly RequestContext Context;

        protected ServerRequestHandler(RequestContext context, IJsonSerializer serializer)
        {
            Serializer = serializer;
            Context = context;
        }

        public ServerResponse Handle(ActionRequest request)
        {
            return CustomHandle(request);
        }

        protected virtual ServerResponse CustomHandle(ActionRequest request)
        {
            return null;
        }

        /// <summary>
        /// Fetched from Context.Db on every access; nothing is cached here.
        /// </summary>
        protected Player Player
        {
            get { return Context.Db.GetEntity<Player>(Const.DbEntity.Player); }
        }

        protected World World
        {
            get { return Context.Db.GetEntity<World>(Const.DbEntity.World); }
        }

        protected ServerResponse Respond(ActionRequest request, Dictionary<string, object> data, object actionData = null)
        {
            var response = new ServerResponse(ResponseCode.Ok, data, null);
            // Copying the request number lets the reply be matched to its request.
            response.ActionReq.Number = request.Number;
            response.ActionReq.Data = actionData;
            return response;
        }

        protected void PostProcessResponse(ServerResponse response)
        {
            // The keys are copied first so values can be overwritten while looping; each value
            // ends up as its JSON string form.
            var list = new List<string>(response.Data.Keys);
            foreach (var key in list) {
                var data = response.Data[key];
                response.Data[key] = Utils.DefaultJsonSerializer.ToJson(data);
            }
        }
    }
}
