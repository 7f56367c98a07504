/*
 * Replaces the player's account with the account block from a server reply and fires the account
 * changed event with the new value.
 */
using System;
using Idle.User;

namespace Idle.Server
{
    public class AccountBlockUpdater : BlockUpdater
    {
        public AccountBlockUpdater(BlockContext context) : base(context)
        {
        }


        protected override Type GetDataType()
        {
            return typeof(Idle.User.Account);
        }


        protected override void CustomUpdate(System.Object data)
        {
            Context.Player.Account = (Account) data;
            Context.Events.FireAccountChanged(Context.Player.Account);
        }
    }
}
