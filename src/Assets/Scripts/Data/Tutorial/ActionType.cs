/*
 * Lists the twenty tutorial action kinds, from swipe animations, arrows, dialogs and highlights to
 * enabling buttons, toggling fighting and setting manual attack or sliding.
 */
namespace Idle.Tutorial
{
    public enum ActionType
    {
        ShowSwipeAnim,
        HideSwipeAnim,
        StopFighting,
        StartFighting,
        ShowArrowOnButton,
        ShowArrowOnVisual,
        HideArrow,
        ShowObject,
        HideObject,
        ShowDialog,
        HideDialog,
        CloseHireManagement,
        EnableButton,
        DisableButton,
        ShowHighlight,
        HideHighlight,
        ForceGrinding,
        SetUnitSelectable,
        SetManualAttack,
        SetSlidingActive
    }
}
