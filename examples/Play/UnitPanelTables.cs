/*
 * Declares, through Engine.Declare and Engine.Set, the scene objects the unit management panel
 * uses. It registers prefab builders under "UnitManagementFactory.<field>" keys and declares the
 * panel with its controller, view and factory components. It then fills the controller's
 * serialized fields by name: the view, the batch selectors, the batch sizes and the parts of the
 * unlock row. The strings passed to Engine.Set and Part must match the field names in the target
 * component, such as batchSizes in UnitManagementController.
 */
using System.Collections.Generic;
using Brivabex.Ui;
using Idle.Ui;
using Idle.Ui.Notification;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Tables
{
    static partial void UnitPanel()
    {
        // Each key joins the factory type with one of its serialized prefab field names.
        Engine.Prefabs["UnitManagementFactory.unitItemPrefab"] = UnitItem;
        Engine.Prefabs["UnitManagementFactory.unitUpgradeItemPrefab"] = () => Engine.Declare("UnitUpgradeItem", typeof(RectTransform), typeof(UnitUpgradeItem));
        Engine.Prefabs["UnitManagementFactory.generalUpgradeItemPrefab"] = () => Engine.Declare("GeneralUpgradeItem", typeof(RectTransform), typeof(GeneralUpgradeItem));
        Engine.Prefabs["UnitManagementFactory.levelBarSegmentPrefab"] = LevelBarSegment;

        const string path = "Canvas/GameUi/unitManagement";
        var panel = Engine.Declare(path, typeof(Canvas), typeof(Animator), typeof(UnitManagementController),
            typeof(HireManagementView), typeof(UnitManagementFactory));
        var controller = panel.GetComponent<UnitManagementController>();
        panel.GetComponent<Animator>().runtimeAnimatorController = ManagementPanel();
        Engine.Declare(path + "/closeArea", typeof(CmButton), typeof(Image));
        Engine.Set(panel.GetComponent<HireManagementView>(), "container", Engine.Declare(path + "/unitContainer").transform);
        Engine.Set(controller, "view", panel.GetComponent<HireManagementView>());

        var selectors = new List<UnitBatchSelector>();
        // One selector per batch size. Their order must match the batchSizes list set below,
        // because the controller pairs selector i with batchSizes[i] to label it "x1" or "x10".
        foreach (var size in new[] { 1, 10 })
        {
            var selector = path + "/batchSelectors/batch" + size;
            selectors.Add(Engine.Declare(selector, typeof(CmButton), typeof(UnitBatchSelector)).GetComponent<UnitBatchSelector>());
            Engine.Declare(selector + "/Count", typeof(TextMeshProUGUI));
            Engine.Declare(selector + "/Selected", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>().text = "*";
        }

        Engine.Set(controller, "batchSelectors", selectors);
        // Needs at least as many entries as there are selectors, since the controller's Refresh
        // indexes this list with each selector's index.
        Engine.Set(controller, "batchSizes", new List<int> { 1, 10 });
        Engine.Set(controller, "unlockItem", Engine.Declare(path + "/unitContainer/unlockItem"));
        Part<TextMeshProUGUI>(controller, "unlockNameText", path + "/unitContainer/unlockItem/unlockNameText");
        Part<TextMeshProUGUI>(controller, "unlockCostText", path + "/unitContainer/unlockItem/unlockCostText");
        Part<CmButton>(controller, "unlockButton", path + "/unitContainer/unlockItem/unlockButton");
    }

    private static void LevelBarSegment()
    {
        var segment = Engine.Declare("LevelBarSegment", typeof(RectTransform), typeof(Image), typeof(Animator), typeof(LevelBarSegment)).GetComponent<LevelBarSegment>();
        Engine.Set(segment, "active", Color.green);
        Engine.Set(segment, "inactive", Color.white);
    }

    private static void UnitItem()
    {
        // The item template is declared inactive. UnitManagementFactory.CreateUnitItem sets the Id
        // of each copy and then activates it.
        Engine.Declare("UnitItem", typeof(RectTransform), typeof(UnitItem)).SetActive(false);
        Engine.Declare("UnitItem/notification", typeof(ExistUnitUpgradeWhichCanBuy));
        Badge("UnitItem/notification");
    }
}
