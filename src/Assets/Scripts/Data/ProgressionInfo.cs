/*
 * Stage index, first fight index, wave count and wave index, stored as plain ints.
 */
namespace Idle.Data
{
    public class ProgressionInfo
    {
        public int StageIndex;
        public int FirstFightIndex;
        public int WavesCount;
        public int WaveIndex;
    }
}
