/*
 * Sets the current fight straight to the requested index with no range check, raises MaxFight to
 * it if it is higher, and ends grinding. The progress is sent back.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class SetFightCheatRequestHandler : ServerRequestHandler
    {
        public SetFightCheatRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var req = (SetFightCheatRequest)request;
            var progress = Player.Progress;
            progress.Fight = req.FightIndex;
            progress.MaxFight = System.Math.Max(progress.MaxFight, req.FightIndex);
            progress.Grinding = false;
            return Respond(request, new Dictionary<string, object> { { "Progress", progress } });
        }
    }
}
