/*
 * Builds a trigger instance from a TriggerType and its string parameters, which come from step
 * data.
 */
using System;
using UnityEngine;

namespace Idle.Tutorial
{
    public class TriggerFactory : Brivabex.MonoGod
    {
        [SerializeField]
        private Tools tools;

        public TriggerFactory()
        {
        }

        public Trigger Create(TriggerType triggerType, params string[] param)
        {
            switch (triggerType)
            {
                case TriggerType.BattleStart:
                    return new BattleStarted();

                case TriggerType.ExistsUnitToLevelUp:
                    return new ExistsUnitToLevelUp();

                case TriggerType.PreviousStepFinished:
                    return new PreviousStepFinished();

                case TriggerType.FightStarted:
                    // param[0] must be an integer string; int.Parse throws FormatException
                    // otherwise, and a missing element throws IndexOutOfRangeException.
                    return new FightStarted(int.Parse(param[0]));

                case TriggerType.FightFailed:
                    // Expects two parameters, for example ["3", "greater_or_equal"]. The second
                    // may be empty for an exact fight match.
                    return new LevelFailed(int.Parse(param[0]), param[1]);

                default:
                    // Any trigger type without a case here fails at creation time.
                    throw new NotSupportedException(triggerType + " is not supported");
            }
        }
    }
}
