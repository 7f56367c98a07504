/*
 * Instantiates the hire-row prefab through the resolved IResource service and sets the given unit
 * Id on its HireItem before returning it.
 */
using Brivabex;

using Brivabex.Sl;
using Idle.Data;
using Idle.User;
using UnityEngine;

namespace Idle.Ui
{
    public class HireManagementFactory : MonoGod
    {
        [SerializeField]
        GameObject hireItemPrefab;

        public HireItem CreateHireItem(string id)
        {
            GameObject itemInst = Root.Instance.Services.Resolve<IResource>().MakeInstance<GameObject>(hireItemPrefab);
            HireItem hireControl = itemInst.GetComponent<HireItem>();
            hireControl.Id = id;
            return hireControl;
        }
    }
}
