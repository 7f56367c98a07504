/*
 * A step's id, the trigger that starts it with its string parameters, and the ordered commands
 * that run once it fires.
 */
using System.Collections.Generic;

namespace Idle.Tutorial
{
    public class StepTrigger
    {
        public TriggerType Name;
        public string[] Params;
    }

    public class TutorialStep
    {
        public string Id;
        public StepTrigger Trigger;
        public List<TutorialCommand> Commands;
    }
}
