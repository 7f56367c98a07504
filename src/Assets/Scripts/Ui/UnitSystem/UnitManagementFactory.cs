/*
 * Makes copies of the panel's rows and level bar segments from four serialized prefabs through the
 * IResource service and returns the needed component of each copy. Only CreateUnitItem prepares
 * the copy: it assigns the Id and then activates it. The other methods return the copy as it was
 * made.
 */
using Brivabex;
using Brivabex.Sl;
using UnityEngine;

namespace Idle.Ui
{
    public class UnitManagementFactory : MonoGod
    {
        [SerializeField]
        GameObject unitItemPrefab;

        [SerializeField]
        GameObject unitUpgradeItemPrefab;

        [SerializeField]
        GameObject generalUpgradeItemPrefab;

        [SerializeField]
        GameObject levelBarSegmentPrefab;

        public UnitItem CreateUnitItem(string id)
        {
            GameObject itemInst = Root.Instance.Services.Resolve<IResource>().MakeInstance<GameObject>(unitItemPrefab);
            UnitItem unitItem = itemInst.GetComponent<UnitItem>();
            unitItem.Id = id;
            itemInst.SetActive(true);
            return unitItem;
        }

        public UnitUpgradeItem CreateUnitUpgradeItem()
        {
            return Root.Instance.Services.Resolve<IResource>().MakeInstance<GameObject>(unitUpgradeItemPrefab).GetComponent<UnitUpgradeItem>();
        }

        public GeneralUpgradeItem CreateGeneralUpgradeItem()
        {
            return Root.Instance.Services.Resolve<IResource>().MakeInstance<GameObject>(generalUpgradeItemPrefab).GetComponent<GeneralUpgradeItem>();
        }

        public LevelBarSegment CreateLevelBarSegment()
        {
            return Root.Instance.Services.Resolve<IResource>().MakeInstance<GameObject>(levelBarSegmentPrefab).GetComponent<LevelBarSegment>();
        }
    }
}
