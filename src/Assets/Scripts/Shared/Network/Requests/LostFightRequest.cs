/*
 * Carries the lost fight number and sets the inherited SaveDb flag to true.
 */
namespace Idle.Server
{
    public class LostFightRequest : ActionRequest
    {
        public int Fight;


        public LostFightRequest(int fight)
        {
            Fight = fight;
            SaveDb = true;
        }
    }
}
