/*
 * Serializable record of an artifact's id, level, and start and end times.
 */
using System;

namespace Idle.Data
{
    [Serializable]
    public class ArtifactProgression
    {
        public string ArtifactId;
        public int Level;
        public long StartTime;
        public long EndTime;
    }
}
