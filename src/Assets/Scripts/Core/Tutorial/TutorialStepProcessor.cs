/*
 * Runs a step's commands in order and waits for each to complete before starting the next. The
 * command name is parsed into an ActionType or ConditionType, and the matching factory supplies
 * the coroutine to run.
 */
using System;
using System.Collections;

namespace Idle.Tutorial
{
    public class TutorialStepProcessor : Brivabex.MonoGod
    {
        public TutorialStepProcessor()
        {
        }

        public IEnumerator Process(Tools tools, TutorialStep step)
        {
            for (int i = 0; i < step.Commands.Count; i++)
            {
                var cmd = step.Commands[i];

                if (cmd.Type == CommandType.Action)
                {
                    // Enum.Parse is case-sensitive and throws ArgumentException on an unknown
                    // name, which stops the rest of the step.
                    yield return StartCoroutine(tools.ActionFactory.Create((ActionType)Enum.Parse(typeof(ActionType), cmd.Name), cmd.Params).Start());
                }
                else if (cmd.Type == CommandType.Condition)
                {
                    // The condition factory's result is passed straight to StartCoroutine, so it
                    // is used as an enumerator rather than started.
                    yield return StartCoroutine(tools.ConditionFactory.Create((ConditionType)Enum.Parse(typeof(ConditionType), cmd.Name), cmd.Params));
                }
                else
                {
                    throw new NotSupportedException(cmd.Type + " is not supported");
                }
            }
        }
    }
}
