/*
 * Declares an action response subtype that adds no members beyond its base class.
 */
namespace Idle
{
    public class EmptyResponse : ActionResponse
    {
    }
}
