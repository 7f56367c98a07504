/*
 * Action request carrying the id of a knocked-out unit, fixed at construction.
 */
namespace Idle.Server
{
    public class KnockedOutUnitRequest : ActionRequest
    {
        public readonly string UnitId;


        public KnockedOutUnitRequest(string unitId)
        {
            UnitId = unitId;
        }
    }
}
