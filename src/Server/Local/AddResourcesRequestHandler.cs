/*
 * Handles AddResourcesRequest by adding Count of the requested resource type to the player's
 * account and responding with that account under key Account.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class AddResourcesRequestHandler : ServerRequestHandler
    {
        public AddResourcesRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            // A request of another type throws InvalidCastException.
            var req = (AddResourcesRequest)request;
            Player.Account.Resources.Add(req.Type, req.Count);
            return Respond(request, new Dictionary<string, object> { { "Account", Player.Account } });
        }
    }
}
