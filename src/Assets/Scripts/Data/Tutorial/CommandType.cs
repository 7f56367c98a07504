/*
 * Tells whether a tutorial command is an action or a condition.
 */
namespace Idle.Tutorial
{
    public enum CommandType
    {
        Action,
        Condition
    }
}
