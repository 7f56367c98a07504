/*
 * Shows the app version text and forwards reset button clicks to the ResetButtonClicked delegate,
 * which is called only when a handler is set.
 */
using System;
using Brivabex;
using Brivabex.Ui;
using TMPro;
using UnityEngine;

namespace Idle.Ui
{
    public class BootUiView : MonoGod
    {
        /// <summary>
        /// A plain public delegate field, so other code can assign it with = (replacing earlier
        /// handlers) or add to it with +=.
        /// </summary>
        public Action ResetButtonClicked;

        [SerializeField] private TextMeshProUGUI appVersionText = default(TextMeshProUGUI);
        [SerializeField] private CmButton resetButton = default(CmButton);

        protected override void AwakeMe()
        {
            resetButton.onClick.AddListener(HandleResetButton);
        }

        public void SetAppVersion(string version)
        {
            appVersionText.text = version;
        }

        private void HandleResetButton()
        {
            if (ResetButtonClicked != null)
            {
                ResetButtonClicked();
            }
        }
    }
}
