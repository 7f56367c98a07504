/*
 * Mutable progress record for one unit: evolution and hit counters, with a unit id fixed at
 * construction.
 */
namespace Idle.Battle.Art
{
    public class ArtifactCollectingProgress
    {
        public string UnitId { get; private set; }
        public int Evolution;
        public int Hits;

        public ArtifactCollectingProgress(string unitId)
        {
            UnitId = unitId;
        }
    }
}
