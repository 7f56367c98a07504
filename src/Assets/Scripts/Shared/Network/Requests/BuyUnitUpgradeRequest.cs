/*
 * Action request pairing a unit upgrade id with the id of the unit it is bought for.
 */
namespace Idle.Server
{
    public class BuyUnitUpgradeRequest : ActionRequest
    {
        public string UnitUpgradeId;
        public string UnitId;


        public BuyUnitUpgradeRequest(string unitUpgradeId, string unitId)
        {
            this.UnitUpgradeId = unitUpgradeId;
            this.UnitId = unitId;
        }
    }
}
