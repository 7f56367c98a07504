/*
 * Values for GeneralUpgrade.Type: hero damage, hero HP, and coins from normal fights, boss fights
 * and sliding.
 */
namespace Idle.Data
{
    public enum BattleGeneralMultiplicatorType
    {
        HeroDpsIncrease,
        HeroHPIncrease,
        CoinsFromNormalBattlesIncrease,
        CoinsFromBossBattlesIncrease,
        CoinsFromSlidingIncrease
    }
}
