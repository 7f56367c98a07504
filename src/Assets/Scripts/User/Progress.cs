/*
 * Serializable plain data holder for production start time, fight counters and a grinding flag.
 */
using System;

namespace Idle.User
{
    [Serializable]
    public class Progress
    {
        public long ProductionStartTime;
        public int MaxFight;
        public int Fight;
        public bool Grinding;
    }
}
