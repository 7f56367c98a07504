/*
 * Clears the artifact from the requested team unit by setting it to null, and returns the team. No
 * check compares the current time with the artifact's EndTime.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class UnitEvolutionlExpiredRequestHandler : ServerRequestHandler
    {
        public UnitEvolutionlExpiredRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (UnitEvolutionExpiredRequest)request;
            Context.Tools.Helper.GetRequiredPlayerUnit(req.UnitId).Artifact = null;
            return Respond(request, new Dictionary<string, object> { { "Team", Player.Team.Units } });
        }
    }
}
