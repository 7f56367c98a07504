/*
 * Ordered list of steps; the order sets the first step and which step follows each one.
 */
using System.Collections.Generic;

namespace Idle.Tutorial
{
    public class TutorialDefinition
    {
        public List<TutorialStep> Steps;
    }
}
