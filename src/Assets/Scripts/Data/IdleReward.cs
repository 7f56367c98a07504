/*
 * Serializable pairing of gathered Resources with a count of fights jumped.
 */
using System;

namespace Idle.Data
{
    [Serializable]
    public class IdleReward
    {
        public Resources Resources;
        public int FightsJumped;
    }
}
