/*
 * Plain configuration fields for arrow mode: lists of segment lengths and slowdowns, a starting
 * speed multiplier and deceleration, an ideal distance, and respawn, amount and duration settings
 * for gold and for resource rewards.
 */
using System.Collections.Generic;

namespace Idle.Data
{
    public class ArrowModeDefinition
    {
        public List<float> SegmentsLengthList;
        public List<float> TimeSlowDownList;
        public List<float> SegmentsSlowdownList;
        public float InitialSpeedMultiplier;
        public float SpeedDeceleration;
        public float IdealDistance;
        public float GoldRespawn;
        public long GoldAmount;
        public float GoldDuration;
        public float ResourceRespawn;
        public long ResourceAmount;
        public float ResourceDuration;
        public List<string> ResourceRewardList;
    }
}
