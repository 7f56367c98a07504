/*
 * Handles AddCoinsRequest by adding its Count to the player's gold and responding with the updated
 * account under key Account.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class AddCoinsRequestHandler : ServerRequestHandler
    {
        public AddCoinsRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            // A request of another type throws InvalidCastException.
            var req = (AddCoinsRequest)request;
            Player.Account.Resources.Gold += req.Count;
            return Respond(request, new Dictionary<string, object> { { "Account", Player.Account } });
        }
    }
}
