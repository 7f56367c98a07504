/*
 * Unlocks a unit only when it is the one the helper names as next and gold covers its price. The
 * price is paid, the id joins UnlockedUnits, and a new unit joins the team. Otherwise, including
 * when nothing is left to unlock, an empty dictionary is returned.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class UnlockUnitRequestHandler : ServerRequestHandler
    {
        public UnlockUnitRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (UnlockUnitRequest)request;
            var next = Context.Tools.Helper.GetNextUnitToUnlock();

            if (next == null || next.Id != req.UnitId || Player.Account.Resources.Gold < next.Coins)
            {
                return Respond(request, new Dictionary<string, object>());
            }

            Player.Account.Resources.Gold -= next.Coins;
            Player.UnlockedUnits.Add(req.UnitId);
            Player.Team.Units.Add(Context.Tools.CreateUnit(req.UnitId));
            return Respond(request, new Dictionary<string, object>
            {
                { "Team", Player.Team.Units },
                { "Account", Player.Account }
            });
        }
    }
}
