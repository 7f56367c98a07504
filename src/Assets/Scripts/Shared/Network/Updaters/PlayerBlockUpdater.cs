/*
 * Copies each block of a server player object onto the existing player instance, then reattaches
 * unit definitions and upgrade chains from the world to every team unit.
 */
using System;
using Idle.User;

namespace Idle.Server
{
    public class PlayerBlockUpdater : BlockUpdater
    {
        public PlayerBlockUpdater(BlockContext context) : base(context)
        {
        }


        protected override Type GetDataType()
        {
            return typeof(Idle.User.Player);
        }


        protected override void CustomUpdate(System.Object data)
        {
            var player = (Player) data;

            // Each block is assigned whole, so the existing player object stays in place while its
            // parts are replaced.
            Context.Player.Account = player.Account;
            Context.Player.IdleInfo = player.IdleInfo;
            Context.Player.Info = player.Info;
            Context.Player.Progress = player.Progress;
            Context.Player.Team = player.Team;
            Context.Player.UnlockedUnits = player.UnlockedUnits;
            Context.Player.GeneralUpgrades = player.GeneralUpgrades;

            Context.Player.Team.Units.ForEach(x => 
            { 
                x.Definition = Context.World.Units[x.Id];
                x.UpgradesDefinitions = Context.World.UnitsUpgradesChain[x.Id];
            });
        }
    }
}
