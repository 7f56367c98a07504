/*
 * Declares an empty class with no members or behaviour.
 */
namespace Brivabex.Cons
{
    public class Log
    {
    }
}
