/*
 * Action request carrying the integer number of the fight that started.
 */
namespace Idle.Server
{
    public class FightStartedRequest : ActionRequest
    {
        public int Fight;


        public FightStartedRequest(int fight)
        {
            Fight = fight;
        }
    }
}
