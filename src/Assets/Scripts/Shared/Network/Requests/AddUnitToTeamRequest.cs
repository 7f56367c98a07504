/*
 * Action request that carries only the id of the unit to add.
 */
namespace Idle.Server
{
    public class AddUnitRequest : ActionRequest
    {
        public string UnitId;


        public AddUnitRequest(string id)
        {
            UnitId = id;
        }
    }
}
