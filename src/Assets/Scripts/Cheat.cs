/*
 * Static debug helpers that act on the shared Root.Instance session: one moves the player to a
 * fight by index, the others request resource additions based on current amounts. Each sends its
 * request through Session.Actions with a callback, and the resource helpers ignore the response.
 */
using System;
using System.Collections.Generic;

namespace Idle.Battle
{
    public static class Cheat
    {
        public static void JumpToLevel(int level)
        {
            // Valid indices run from 0 to Fights.Count - 1; any other value, including a negative
            // one, does nothing.
            if (level >= 0 && level < Root.Instance.Session.World.Fights.Count)
            {
                Root.Instance.Session.Actions.SetFightCheat(level, (resp) =>
                {
                    // This runs only after the response arrives, so pending events are cleared
                    // before the Game state is entered again.
                    Root.Instance.Session.Events.Clear();
                    Root.Instance.States.Trigger(StateConst.Game);
                });
            }
        }

        public static void DoubleResources(string name)
        {
            // The amount sent is the current amount plus one; for example, holding 10 sends 11.
            Root.Instance.Session.Actions.AddResources(name, Root.Instance.Session.Player.Account.Resources.Get(name) + 1,
                (resp) => { });
        }

        public static void DoubleAllResources()
        {
            List<KeyValuePair<string, double>> list = Root.Instance.Session.Player.Account.Resources.GetResourcesAsList();
            list.ForEach(x =>
                Root.Instance.Session.Actions.AddResources(x.Key, x.Value + 1,
                    (resp) => { })
            );
        }

        public static void MaxAllResources()
        {
            List<KeyValuePair<string, double>> list = Root.Instance.Session.Player.Account.Resources.GetResourcesAsList();
            list.ForEach(x =>
                Root.Instance.Session.Actions.AddResources(x.Key, Double.MaxValue - x.Value,
                    (resp) => { })
            );
        }
    }
}
