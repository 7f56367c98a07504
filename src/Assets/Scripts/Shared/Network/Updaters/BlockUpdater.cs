/*
 * Base for handlers that apply one block of server data to a shared context of player, world and
 * session events; Update runs the incoming object through CSharpExtensions.DeepClone and passes
 * the result to the subclass's CustomUpdate.
 */
using Idle.Data;
using Idle.User;
using System;

namespace Idle.Server
{
    public abstract class BlockUpdater
    {
        public class BlockContext
        {
            public Player Player;
            public World World;
            public SessionEvents Events;
        }


        private readonly Type dataType;
        protected readonly BlockContext Context;


        protected BlockUpdater(BlockContext context)
        {
            Context = context;
        }


        protected virtual Type GetDataType()
        {
            return dataType;
        }


        public void Update(System.Object obj)
        {
            var clone = CSharpExtensions.DeepClone(obj);
            CustomUpdate(clone);
        }


        protected abstract void CustomUpdate(System.Object data);
    }
}
