/*
 * Lists ten tutorial condition kinds, mostly waits: for a tap, attack, button click, unit
 * selection, elapsed time or a purchasable upgrade.
 */
namespace Idle.Tutorial
{
    public enum ConditionType
    {
        WaitForTap,
        WaitForAttack,
        WaitForBossHpHealth,
        WaitForButtonClick,
        OrWaitForButtonClick,
        Wait,
        WaitForUnitSelection,
        WaitForArtefactCollection,
        WaitForUpgradeCanBePurchased,
        WaitForLevelUpCanBePurchased
    }
}
