/*
 * Action request carrying only the id of the general upgrade to buy.
 */
namespace Idle.Server
{
    public class BuyGeneralUpgradeRequest : ActionRequest
    {
        public string GeneralUpgradeId;


        public BuyGeneralUpgradeRequest(string generalUpgradeId)
        {
            this.GeneralUpgradeId = generalUpgradeId;
        }
    }
}
