/*
 * Acknowledges a fight progress report without reading the request or changing any player state,
 * and answers with an empty dictionary.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class FightProgressChangedRequestHandler : ServerRequestHandler
    {
        public FightProgressChangedRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            return Respond(request, new Dictionary<string, object>());
        }
    }
}
