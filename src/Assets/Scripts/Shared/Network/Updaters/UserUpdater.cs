/*
 * Dispatches each keyed block of a server data dictionary to the handler registered for that key.
 * The constructor builds one shared context from events, player and world and registers seven
 * handlers by key. Update walks the dictionary in its enumeration order and applies each block,
 * throwing NotSupportedException on the first unknown key.
 */
using System;
using System.Collections.Generic;
using Idle.Data;
using Idle.User;

namespace Idle.Server
{
    public class UserUpdater
    {
        private readonly Dictionary<string, BlockUpdater> blockUpdaters;


        public UserUpdater(SessionEvents events, Player player, World world)
        {
            var context = new BlockUpdater.BlockContext
            {
                World = world,
                Player = player,
                Events = events
            };

            blockUpdaters = new Dictionary<string, BlockUpdater>();

            // Keys must match the server's block names exactly; Dictionary.Add throws on a
            // duplicate key.
            blockUpdaters.Add("Team", new TeamBlockUpdater(context));
            blockUpdaters.Add("Account", new AccountBlockUpdater(context));
            blockUpdaters.Add("Progress", new ProgressBlockUpdater(context));
            blockUpdaters.Add("Player", new PlayerBlockUpdater(context));
            blockUpdaters.Add("GeneralUpgrades", new GeneralUpgradesUpdater(context));
            blockUpdaters.Add("IdleReward", new IdleRewardBlockNotifier(context));
            blockUpdaters.Add("FinishBossFightReward", new FinishBossFightNotifier(context));
        }


        public void Update(Dictionary<string, System.Object> jsonDataDict)
        {
            foreach (var obj in jsonDataDict)
            {
                BlockUpdater blockUpdater;

                if (blockUpdaters.TryGetValue(obj.Key, out blockUpdater))
                {
                    blockUpdater.Update(obj.Value);
                }
                else
                {
                    // Blocks before the unknown key have already been applied when this throws.
                    throw new NotSupportedException("Server response with data to update " +
                        obj.Key + " is not supported");
                }
            }
        }
    }
}
