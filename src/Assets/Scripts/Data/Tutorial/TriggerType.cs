/*
 * Lists five tutorial trigger events, such as battle start or fight failure.
 */
namespace Idle.Tutorial
{
    public enum TriggerType
    {
        BattleStart,
        ExistsUnitToLevelUp,
        PreviousStepFinished,
        FightStarted,
        FightFailed
    }
}
