/*
 * Action request carrying a unit id and an integer level, both fixed once constructed.
 */
namespace Idle.Server
{
    public class EvolveUnitRequest : ActionRequest
    {
        public readonly string UnitId;
        public readonly int Level;


        public EvolveUnitRequest(string unitId, int level)
        {
            this.UnitId = unitId;
            this.Level = level;
        }
    }
}
