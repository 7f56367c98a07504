/*
 * Action request carrying the id of a unit whose evolution expired.
 */
namespace Idle.Server
{
    public class UnitEvolutionExpiredRequest : ActionRequest
    {
        public readonly string UnitId;


        public UnitEvolutionExpiredRequest(string unitId)
        {
            UnitId = unitId;
        }
    }
}
