/*
 * Adds an already unlocked unit to the player's team and answers with the whole team list. A
 * request for a locked unit, or for one already in the team, changes nothing and is answered with
 * an empty dictionary.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class AddUnitRequestHandler : ServerRequestHandler
    {
        public AddUnitRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (AddUnitRequest)request;

            if (!Player.UnlockedUnits.Contains(req.UnitId) || Context.Tools.Helper.IsInTeam(req.UnitId))
            {
                return Respond(request, new Dictionary<string, object>());
            }

            Player.Team.Units.Add(Context.Tools.CreateUnit(req.UnitId));
            return Respond(request, new Dictionary<string, object> { { "Team", Player.Team.Units } });
        }
    }
}
