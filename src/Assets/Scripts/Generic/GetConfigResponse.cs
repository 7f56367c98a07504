/*
 * Action response exposing a World value read-only through a property named Unit.
 */
using Idle.Data;

namespace Idle
{
    public class GetWorldResponse : ActionResponse
    {
        public World Unit
        {
            get;
            private set;
        }
    }
}
