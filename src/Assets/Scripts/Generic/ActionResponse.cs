/*
 * Base response that holds a numeric code and a message.
 */
namespace Idle
{
    public class ActionResponse
    {
        public int Code
        {
            get;
            protected set;
        }

        public string Message
        {
            get;
            protected set;
        }
    }
}
