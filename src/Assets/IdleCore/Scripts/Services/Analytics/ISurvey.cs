/*
 * Defines a survey that subscribes itself to the fight-finished event of a given BattleEvents.
 */
using Idle.Battle;

namespace Idle.Services
{
    public interface ISurvey
    {
        void RegisterForFightFinished(BattleEvents battleEvents);
    }
}
