/*
 * Action response exposing a fight index that outside code can read but not set.
 */
namespace Idle
{
    public class FightFinishedResponse : ActionResponse
    {
        public int FightIndex
        {
            get;
            private set;
        }
    }
}
