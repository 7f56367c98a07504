/*
 * A clickable info tag for a unit. Create clones the prefab under "Poi/info", or under the visual
 * root if that anchor is missing. A mouse press on it raises Click.
 */
using System;
using Brivabex;
using UnityEngine;
using TMPro;

namespace Idle.Vis
{
    public class UnitInfoComponent : VisComponent
    {
        public event Action Click;
        [SerializeField] private TextMeshPro levelText;
        [SerializeField] private TextMeshPro levelCost;

        public static UnitInfoComponent Create(string id, Visual visual, GameObject prefab)
        {
            GameObject newGo = Root.Instance.Services.Resolve<Brivabex.Sl.IResource>().MakeInstance<GameObject>(prefab);
            Transform anchor = visual.transform.Find("Poi/info");
            anchor = anchor ?? visual.transform;
            newGo.transform.SetParentAndReset(anchor);
            UnitInfoComponent comp = newGo.GetComponent<UnitInfoComponent>();
            comp.CreateInit(visual, id);

            return comp;
        }
        
        protected override void CustomCreateInit(Visual visual)
        {

        }

        /// <summary>
        /// Unity calls this only if this object has a collider under the mouse.
        /// </summary>
        private void OnMouseDown()
        {
            HandleClick();
        }

        private void HandleClick()
        {
            // With no subscribers a press does nothing.
            if (Click != null)
            {
                Click();
            }
        }
    }
}
