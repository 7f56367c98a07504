/*
 * Per-unit bonus kinds: hero damage overall, against bosses, against normal enemies, and gold in
 * battle.
 */
namespace Idle.Data
{
    public enum BattleUnitMultiplicatorType
    {
        HeroDpsIncrease,
        HeroDpsIncreaseBossEnemies,
        HeroDpsIncreaseNormalEnemies,
        GoldIncreaseInBattle
    }
}
