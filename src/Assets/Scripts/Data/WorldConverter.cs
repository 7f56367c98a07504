/*
 * Post-processes a World in place and returns the same instance: it builds cumulative percentage
 * lists for every unit level and copies each artifact's dictionary key into its Id.
 */
using System.Collections.Generic;
using Idle.User;

namespace Idle.Data
{
    public class WorldConverter : IWorldConverter
    {
        public World Convert(World world)
        {
            foreach (var unit in world.Units.Values)
            {
                foreach (var level in unit.Progression)
                {
                    // Rebuilt on each call, so converting twice gives the same result; a null
                    // PercentagesList throws. E.g. [0.2, 0.3, 0.5] becomes [0.2, 0.5, 1.0].
                    level.AbsolutePercentage = new List<float>(level.PercentagesList.Count);
                    float sum = 0;
                    foreach (var percentage in level.PercentagesList)
                    {
                        sum += percentage;
                        level.AbsolutePercentage.Add(sum);
                    }
                }
            }

            foreach (var pair in world.Artifacts)
            {
                // Keeps each artifact object's Id equal to the key it is stored under.
                pair.Value.Id = pair.Key;
            }

            return world;
        }
    }
}
