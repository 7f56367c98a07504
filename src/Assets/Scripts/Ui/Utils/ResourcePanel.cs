/*
 * Fills six fixed resource entries (spirit, fire, ether, mind, air and water), each a child whose
 * GameObject name is its key. One Set overload shows amounts; the other shows a cost and colors
 * each amount by whether the owned resources cover it. While the DisableSpiritResource experiment
 * is active, spirit is forced to 0 and hidden.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using Idle.Vis;
using Brivabex.Sl;

namespace Idle.Ui
{
    public class ResourcePanel : Brivabex.MonoGod
    {
        /// <summary>
        /// Keyed by child name; a duplicate child name throws in AwakeMe, and a missing key throws
        /// in SetResource.
        /// </summary>
        Dictionary<string, ResourceItem> resourceItems;

        VisualFactory visualFactory;

        [SerializeField]
        Color insufficientColor;

        protected override void AwakeMe()
        {
            visualFactory = FindObjectOfType<VisualFactory>();
            resourceItems = new Dictionary<string, ResourceItem>();
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                resourceItems.Add(child.name, child.GetComponent<ResourceItem>());
            }
        }

        /// <summary>
        /// Plain amount display; text colors are left as they were.
        /// </summary>
        public void Set(Data.Resources res, bool hideZeros)
        {
            if (Root.Instance.Services.Resolve<IExperimentService>().IsExperimentActive("DisableSpiritResource"))
            {
                SetResource("spirit", 0, true, false, Color.white);
            }
            else
            {
                SetResource("spirit", res.Spirit, hideZeros, false, Color.white);
            }
            
            SetResource("fire", res.Fire, hideZeros, false, Color.white);
            SetResource("ether", res.Ether, hideZeros, false, Color.white);
            SetResource("mind", res.Mind, hideZeros, false, Color.white);
            SetResource("air", res.Air, hideZeros, false, Color.white);
            SetResource("water", res.Water, hideZeros, false, Color.white);
        }

        /// <summary>
        /// A cost is covered when owned is at least the cost; for example, fire 50 with 40 owned
        /// shows in insufficientColor, and 50 owned shows white.
        /// </summary>
        public void Set(Data.Resources res, Data.Resources ownedRes, bool hideZeros)
        {
           if ( Root.Instance.Services.Resolve<IExperimentService>().IsExperimentActive("DisableSpiritResource"))
            {
                SetResource("spirit", 0, true, false, Color.white);
            }
            else
            {
                SetResource("spirit", res.Spirit, hideZeros, true, ownedRes.Spirit >= res.Spirit ? Color.white : insufficientColor);
            }
           
            SetResource("fire", res.Fire, hideZeros, true, ownedRes.Fire >= res.Fire ? Color.white : insufficientColor);
            SetResource("ether", res.Ether, hideZeros, true, ownedRes.Ether >= res.Ether ? Color.white : insufficientColor);
            SetResource("mind", res.Mind, hideZeros, true, ownedRes.Mind >= res.Mind ? Color.white : insufficientColor);
            SetResource("air", res.Air, hideZeros, true, ownedRes.Air >= res.Air ? Color.white : insufficientColor);
            SetResource("water", res.Water, hideZeros, true, ownedRes.Water >= res.Water ? Color.white : insufficientColor);
        }

        /// <summary>
        /// A zero value with hideZeros hides the entry and skips every other update. Otherwise the
        /// entry is shown with suffix-notation text and an icon loaded by its name, and its color
        /// changes only when useCustomColor is set.
        /// </summary>
        void SetResource(string name, double value, bool hideZeros, bool useCustomColor, Color color)
        {
            ResourceItem item = resourceItems[name];
            if (value == 0 && hideZeros)
            {
                item.gameObject.SetActive(false);
                return;
            }

            item.gameObject.SetActive(true);
            item.Value.text = NumberUtils.ConvertToSuffixNotation(value, false, 1);
            item.Icon.sprite = visualFactory.LoadResourceIcon(name);

            if(useCustomColor)
            {
                item.Value.color = color;
            }
        }
    }
}
