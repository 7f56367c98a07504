/*
 * Serializable tutorial instruction data: a name, its texts, the actions it runs with their string
 * parameters, and a condition with its parameter.
 */
using System;
using System.Collections.Generic;

namespace Idle.Tutorial
{
    [Serializable]
    public class TutorialInstruction
    {
        public string Name;
        public string MainText;
        public string ConditionText;
        public List<Action> Actions;
        public ConditionType ConditionType;
        public string ConditionParam;

        [Serializable]
        public class Action
        {
            public ActionType Type;
            public string Parameter;
        }
    }
}
