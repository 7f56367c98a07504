/*
 * Action request carrying a unit id and the double HP value to set.
 */
namespace Idle.Server
{
    public class SetUnitHPRequest : ActionRequest
    {
        public readonly string UnitId;
        public readonly double HP;


        public SetUnitHPRequest(string unitId, double hp)
        {
            UnitId = unitId;
            HP = hp;
        }
    }
}
