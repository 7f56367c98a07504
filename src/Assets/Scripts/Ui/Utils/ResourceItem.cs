/*
 * Keeps the Image and TextMeshProUGUI found under one resource entry so a ResourcePanel can set
 * its icon, amount and text color.
 */
using Brivabex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Idle.Ui
{
    public class ResourceItem : MonoGod
    {
        [System.NonSerialized]
        public Image Icon;
        [System.NonSerialized]
        public TextMeshProUGUI Value;


        protected override void AwakeMe()
        {
            // GetComponentInChildren checks this object before its children and returns the first
            // match.
            Icon = transform.GetComponentInChildren<Image>();
            Value = transform.GetComponentInChildren<TextMeshProUGUI>();
        }

        public void SetTextColor(Color color)
        {
            Value.color = color;
        }
    }
}
