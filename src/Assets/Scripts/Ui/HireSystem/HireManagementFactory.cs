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
            GameObject headerInst = Root.Instance.Services.Resolve<IResource>().MakeInstance<GameObject>(hireItemPrefab);
            HireItem hireControl = headerInst.GetComponent<HireItem>();
            hireControl.Id = id;
            return hireControl;
        }
    }
}
