using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class SetCustomDataRequestHandler : ServerRequestHandler
    {
        public SetCustomDataRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (SetCustomDataRequest)request;
            Player.CustomData[req.Key] = req.Value;
            return Respond(request, new Dictionary<string, object>());
        }
    }
}
