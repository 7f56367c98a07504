/*
 * Static description of a unit type: visuals, element, targeting, attack timing, starting level
 * and army, resource costs, and a per-level Progression list.
 */
using System.Collections.Generic;

namespace Idle.Data
{
    public class UnitDefinition
    {
        public string Visual;
        public string Arrow;
        public ElementType Element;
        public TargetingType Targeting;
        public int TargetingParam;
        public float AttackInterval;
        public float AttackAnimationDelay;
        public int InitialLevel;
        public long InitialArmy;
        public Resources InitialResourceCost;
        public Resources IncrementalResourceCost;
        public List<UnitLevel> Progression;

        /// <summary>
        /// Indexes Progression directly, so the index is zero-based and an out-of-range value
        /// throws.
        /// </summary>
        public UnitLevel GetLevel(int index)
        {
            return Progression[index];
        }
    }
}
