/*
 * Starts a session. When no player entity is stored yet, a new player is created, each starting
 * unit gets its upgrade chain from the world data by unit id, and the player is added and saved.
 * The player is returned either way.
 */
using System.Collections.Generic;
using Brivabex;
using Idle.Data;

namespace Idle.Server.Local
{
    public class StartGameRequestHandler : ServerRequestHandler
    {
        public StartGameRequestHandler(RequestContext context, IJsonSerializer serializer)
            : base(context, serializer)
        {
        }

        protected override ServerResponse CustomHandle(ActionRequest request)
        {
            if (!Context.Db.ExistsEntity(Const.DbEntity.Player))
            {
                var player = Context.Tools.CreateNewPlayer();
                player.Team.Units.ForEach(x => x.UpgradesDefinitions = World.UnitsUpgradesChain[x.Id]);
                Context.Db.AddEntity(Const.DbEntity.Player, player, true);
                Context.Db.Save();
            }

            return Respond(request, new Dictionary<string, object> { { "Player", Player } });
        }
    }
}
