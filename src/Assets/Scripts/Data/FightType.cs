/*
 * Fight kinds: ordinary fights, normal bosses and epic bosses.
 */
namespace Idle.Data
{
    public enum FightType
    {
        Normal,
        NormalBoss,
        EpicBoss
    }
}
