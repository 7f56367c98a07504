/*
 * Action request carrying only the id of the unit to level.
 */
namespace Idle.Server
{
    public class LevelUpUnitRequest : ActionRequest
    {
        public string UnitId;


        public LevelUpUnitRequest(string unitId)
        {
            this.UnitId = unitId;
        }
    }
}
