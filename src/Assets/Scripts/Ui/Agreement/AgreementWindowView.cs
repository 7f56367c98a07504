/*
 * Presents an agreement message with four buttons whose callbacks come from SetActions. Agreeing
 * also plays the "close" animator trigger, while the exit, terms-of-use and privacy-policy buttons
 * only run their callbacks.
 */
using Brivabex;
using Brivabex.Ui;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Idle.Ui
{
    public class AgreementWindowView : MonoGod
    {
        [SerializeField] private TextMeshProUGUI message;

        [SerializeField] private CmButton agreeButton;

        [SerializeField] private CmButton exitButton;

        [SerializeField] private CmButton termsOfUseButton;

        [SerializeField] private CmButton privacyPolicyButton;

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

        /// <summary>
        /// Listeners are added, not replaced, so calling this twice makes each button run its
        /// callback twice; agreeAction runs before Close because listeners fire in the order they
        /// were added.
        /// </summary>
        public void SetActions(Action agreeAction, Action exitAction, Action termsOfUseAction, Action privacyPolicyAction)
        {
            agreeButton.onClick.AddListener(() => { agreeAction(); });
            agreeButton.onClick.AddListener(() => { Close(); });

            exitButton.onClick.AddListener(() => { exitAction(); });

            termsOfUseButton.onClick.AddListener(() => { termsOfUseAction(); });

            privacyPolicyButton.onClick.AddListener(() => { privacyPolicyAction(); });
        }
    }
}
