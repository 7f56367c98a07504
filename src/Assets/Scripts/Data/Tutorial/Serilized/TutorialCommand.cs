/*
 * One step command: whether it is an action or a condition, its enum member name, and its string
 * parameters.
 */
namespace Idle.Tutorial
{
    public class TutorialCommand
    {
        public CommandType Type;
        public string Name;
        public string[] Params;
    }
}
