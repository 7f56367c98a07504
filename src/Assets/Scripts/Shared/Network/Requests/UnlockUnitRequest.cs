/*
 * Action request carrying only the id of the unit to unlock.
 */
namespace Idle.Server
{
    public class UnlockUnitRequest : ActionRequest
    {
        public string UnitId;


        public UnlockUnitRequest(string unitId)
        {
            UnitId = unitId;
        }
    }
}
