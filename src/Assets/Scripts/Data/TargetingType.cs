/*
 * Enumerates seven targeting modes; UnitDefinition.Targeting holds one of them.
 */
namespace Idle.Data
{
    public enum TargetingType
    {
        All,
        LeastHp,
        MostHp,
        RandomInRow,
        RandomMore,
        Strongest,
        Weakest
    }
}
