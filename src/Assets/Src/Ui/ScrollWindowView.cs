/*
 * Displays the scroll window's text and relays close-button clicks as an event; Close fires the
 * "close" animation trigger and destroys nothing itself.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Idle.Ui
{
    public class ScrollWindowView : Brivabex.MonoGod
    {
        [SerializeField] private TextMeshProUGUI mainText;
        [SerializeField] private Brivabex.Ui.CmButton closeButton;

        private Animator animator;

        public event Action CloseButtonClicked;

        protected override void AwakeMe()
        {
            animator = GetRequiredComponent<Animator>();
            closeButton.onClick.AddListener(HandleCloseButton);
        }

        public void Close()
        {
            animator.SetTrigger("close");
        }

        public void SetText(string text)
        {
            mainText.text = text;
        }

        /// <summary>
        /// The null check keeps a click harmless when no controller has subscribed.
        /// </summary>
        void HandleCloseButton()
        {
            if (CloseButtonClicked != null)
            {
                CloseButtonClicked();
            }
        }
    }
}
