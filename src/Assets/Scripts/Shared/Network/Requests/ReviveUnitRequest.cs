/*
 * Action request carrying the id of the unit to revive.
 */
namespace Idle.Server
{
    public class ReviveUnitRequest : ActionRequest
    {
        public readonly string UnitId;


        public ReviveUnitRequest(string unitId)
        {
            UnitId = unitId;
        }
    }
}
