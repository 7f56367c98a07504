/*
 * Starts an artifact on a team unit. The artifact id is the unit id, the level comes from the
 * request, and the window runs from now to now plus the artifact's Duration times 1000. For
 * example, Duration 2.5 gives EndTime = now + 2500.
 */
using System.Collections.Generic;
using Brivabex;
using Idle.Data;

namespace Idle.Server.Local
{
    public class EvolveUnitRequestHandler : ServerRequestHandler
    {
        public EvolveUnitRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (EvolveUnitRequest)request;
            var unit = Context.Tools.Helper.GetRequiredPlayerUnit(req.UnitId);
            var now = Context.Tools.CurrentTime();
            unit.Artifact = new ArtifactProgression
            {
                ArtifactId = req.UnitId,
                Level = req.Level,
                StartTime = now,
                EndTime = now + (long)(World.Artifacts[req.UnitId].Duration * 1000)
            };
            return Respond(request, new Dictionary<string, object> { { "Team", Player.Team.Units } });
        }
    }
}
