/*
 * Stops grinding and moves the player one fight forward, clamped to the last fight index, and
 * raises MaxFight if needed. For example, with 10 fights and Fight at 9, Fight stays at 9.
 */
using System.Collections.Generic;
using Brivabex;

namespace Idle.Server.Local
{
    public class CancelGrindingFightRequestHandler : ServerRequestHandler
    {
        public CancelGrindingFightRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            var progress = Player.Progress;
            progress.Grinding = false;
            progress.Fight = System.Math.Min(progress.Fight + 1, World.Fights.Count - 1);
            progress.MaxFight = System.Math.Max(progress.MaxFight, progress.Fight);
            return Respond(request, new Dictionary<string, object> { { "Progress", progress } });
        }
    }
}
