/*
 * Action request reporting total damage as a double, settable only by its constructor.
 */
namespace Idle.Server
{
    public class FightProgressChangedRequest : ActionRequest
    {
        public double TotalDamage { get; private set; }


        public FightProgressChangedRequest(double totalDamage)
        {
            TotalDamage = totalDamage;
        }
    }
}
