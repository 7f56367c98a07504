using System.Collections.Generic;
using Brivabex;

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
            var resp = CustomHandle(request);
            return resp;
        }

        protected virtual ServerResponse CustomHandle(ActionRequest request)
        {
            return null;
        }

        protected void PostProcessResponse(ServerResponse response)
        {
            var list = new List<string>(response.Data.Keys);
            foreach (var key in list) {
                var data = response.Data[key];
                response.Data[key] = Utils.DefaultJsonSerializer.ToJson(data);
            }
        }
    }
}
