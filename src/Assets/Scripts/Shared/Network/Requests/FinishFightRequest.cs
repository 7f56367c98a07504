/*
 * Carries the fight number and sets the inherited SaveDb flag to true.
 */
namespace Idle.Server
{
    public class FinishFightRequest : ActionRequest
    {
        public int Fight;


        public FinishFightRequest(int fight)
        {
            Fight = fight;
            SaveDb = true;
        }
    }
}
