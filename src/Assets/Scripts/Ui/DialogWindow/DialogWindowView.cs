/*
 * Dialog window that shows either the one-button or the two-button panel, chosen by
 * SetAsConfirmation or SetYesNo. Each of these attaches the given callbacks and, where the
 * DialogSettings flags ask for it, a Close call that fires the animator's "close" trigger.
 */
using Brivabex;
using Brivabex.Ui;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Idle.Ui
{
    public class DialogWindowView : MonoGod
    {
        [SerializeField] private TextMeshProUGUI message;

        [SerializeField]
        private CmButton confirmButton;

        [SerializeField]
        private CmButton yesButton;

        [SerializeField]
        private CmButton noButton;

        [SerializeField] private GameObject twoButtonsPanel;
        [SerializeField] private GameObject oneButtonPanel;

        private Animator animator;

        protected override void AwakeMe()
        {
            animator = GetRequiredComponent<Animator>();
        }

        public void Close()
        {
            animator.SetTrigger("close");
        }

        public void SetText(string text)
        {
            message.text = text;
        }

        public void SetAsConfirmation(DialogSettings settings, Action confirmAction)
        {
            twoButtonsPanel.SetActive(false);
            oneButtonPanel.SetActive(true);

            // A null callback adds no listener, so the button does nothing unless
            // CloseAfterConfirmation adds Close.
            if (confirmAction != null)
            {
                confirmButton.onClick.AddListener(() => { confirmAction(); });
            }

            // Added after the callback, so on a click the callback runs first and then the close
            // animation starts.
            if (settings.CloseAfterConfirmation)
            {
                confirmButton.onClick.AddListener(() => { Close(); });
            }
        }

        /// <summary>
        /// With DefaultYesNo and both actions given, each button ends up with two listeners, its
        /// action and then Close. Listeners accumulate, so setting up the same instance twice
        /// doubles them.
        /// </summary>
        public void SetYesNo(DialogSettings settings, Action yesAction, Action noAction)
        {
            twoButtonsPanel.SetActive(true);
            oneButtonPanel.SetActive(false); 
            
            if (yesAction != null)
            {
                yesButton.onClick.AddListener(() => { yesAction(); });
            }

            if (noAction != null)
            {
                noButton.onClick.AddListener(() => { noAction(); });
            }

            if (settings.CloseAfterYes)
            {
                yesButton.onClick.AddListener(() => { Close(); });
            }

            if (settings.CloseAfterNo)
            {
                noButton.onClick.AddListener(() => { Close(); });
            }
        }
    }
}
