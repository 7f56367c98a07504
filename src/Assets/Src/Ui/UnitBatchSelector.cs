/*
 * A clickable selector cell that finds its children by name in AwakeMe: a "Selected" highlight, a
 * "Count" text and an optional "Value" text. Clicked reports the cell's sibling index, so
 * reordering siblings changes the value reported.
 */
using System;
using TMPro;
using UnityEngine;

namespace Idle.Ui
{
    public class UnitBatchSelector : Brivabex.MonoGod
    {
        private GameObject selectedGo;
        private TextMeshProUGUI unitCountText;
        private TextMeshProUGUI valueText;

        public event Action<int> Clicked;

        public int Index
        {
            get
            {
                // Index comes from the position under the parent, so the third child reports 2.
                return transform.GetSiblingIndex();
            }
        }

        protected override void AwakeMe()
        {
            selectedGo = transform.Find("Selected").gameObject;
            unitCountText = transform.Find("Count").GetComponent<TextMeshProUGUI>();
            GetComponent<Brivabex.Ui.CmButton>().onClick.AddListener(HandleClick);

            // The "Value" child is optional, and SetValue does nothing when it is absent.
            Transform t = transform.Find("Value");

            if (t != null)
            {
                valueText = t.GetComponent<TextMeshProUGUI>();
            }

            // Cells start unselected.
            selectedGo.SetActive(false);
        }

        public void SetCount(string text)
        {
            unitCountText.text = text;
        }

        public void SetSelected(bool selected)
        {
            selectedGo.SetActive(selected);
        }

        public void SetValue(string text)
        {
            if (valueText != null)
            {
                valueText.text = text;
            }
        }

        private void HandleClick()
        {
            Clicked(Index);
        }
    }
}
