/*
 * Options window view. It forwards clicks on nine buttons and changes on two toggles as plain C#
 * events, offers setters for the version text and toggle states, and closes by firing an animator
 * trigger. It holds no game logic: OptionsWindowController subscribes to the events and calls the
 * setters.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Idle.Ui
{
    public class OptionsWindowView : Brivabex.MonoGod
    {
        [SerializeField] private TextMeshProUGUI versionText;

        [SerializeField] private Brivabex.Ui.CmButton resetButton;
        [SerializeField] private Brivabex.Ui.CmButton surveyButton;
        [SerializeField] private Brivabex.Ui.CmButton supportButton;
        [SerializeField] private Brivabex.Ui.CmButton helpButton;
        [SerializeField] private Brivabex.Ui.CmButton updatesButton;
        [SerializeField] private Brivabex.Ui.CmButton closeButton;
        [SerializeField] private Brivabex.Ui.CmButton cheatButton;
        [SerializeField] private Brivabex.Ui.CmButton termsOfUseButton;
        [SerializeField] private Brivabex.Ui.CmButton privacyPolicyButton;

        [SerializeField] private Toggle musicToggle;
        [SerializeField] private Toggle soundToggle;

        /// <summary>
        /// Fetched in AwakeMe, so a Close call made before that finds it null.
        /// </summary>
        private Animator animator;

        public event Action CloseButtonClicked;
        public event Action ResetButtonClicked;
        public event Action SurveyButtonClicked;
        public event Action SupportButtonClicked;
        public event Action UpdatesButtonClicked;
        public event Action HelpButtonClicked;
        public event Action CheatButtonClicked;
        public event Action TermsOfUseClicked;
        public event Action PrivacyPolicyClicked;
        public event Action<bool> MusicStateChanged;
        public event Action<bool> SoundStateChanged;

        /// <summary>
        /// Wires each button and toggle to exactly one private relay below, which raises the
        /// matching public event.
        /// </summary>
        protected override void AwakeMe()
        {
            resetButton.onClick.AddListener(HandleResetButton);
            surveyButton.onClick.AddListener(HandleSurveyButton);
            supportButton.onClick.AddListener(HandleSupportButton);
            closeButton.onClick.AddListener(HandleCloseButton);
            updatesButton.onClick.AddListener(HandleUpdatesButton);
            helpButton.onClick.AddListener(HandleHelpButton);
            cheatButton.onClick.AddListener(HandleCheatButton);
            termsOfUseButton.onClick.AddListener(HandleTermsOfUseButton);
            privacyPolicyButton.onClick.AddListener(HandlePrivacyPolicyButton);

            musicToggle.onValueChanged.AddListener(HandleMusicToggle);
            soundToggle.onValueChanged.AddListener(HandleSoundToggle);

            animator = GetRequiredComponent<Animator>();

            // Hides the cheat button on every setup, whatever its state in the prefab, so players
            // cannot click it.
            cheatButton.gameObject.SetActive(false);
        }

        public void Close()
        {
            // Only sets the animator's "close" trigger; this method destroys nothing.
            animator.SetTrigger("close");
        }

        public void SetVersion(string version)
        {
            versionText.text = version;
        }

        public void SetMusic(bool state)
        {
            // Setting isOn on a Unity Toggle raises onValueChanged when the value changes, which
            // reaches HandleMusicToggle and then MusicStateChanged if anything is subscribed.
            musicToggle.isOn = state;
        }

        public void SetSound(bool state)
        {
            soundToggle.isOn = state;
        }

        /// <summary>
        /// Each relay checks for null first, because invoking an event with no subscribers throws a
        /// NullReferenceException.
        /// </summary>
        void HandleResetButton()
        {
            if (ResetButtonClicked != null)
            {
                ResetButtonClicked();
            }
        }

        void HandleSurveyButton()
        {
            if (SurveyButtonClicked != null)
            {
                SurveyButtonClicked();
            }
        }

        void HandleSupportButton()
        {
            if (SupportButtonClicked != null)
            {
                SupportButtonClicked();
            }
        }

        void HandlePrivacyPolicyButton()
        {
            if (PrivacyPolicyClicked != null)
            {
                PrivacyPolicyClicked();
            }
        }

        void HandleUpdatesButton()
        {
            if (UpdatesButtonClicked != null)
            {
                UpdatesButtonClicked();
            }
        }

        void HandleHelpButton()
        {
            if (HelpButtonClicked != null)
            {
                HelpButtonClicked();
            }
        }

        void HandleCheatButton()
        {
            if (CheatButtonClicked != null)
            {
                CheatButtonClicked();
            }
        }

        void HandleTermsOfUseButton()
        {
            if (TermsOfUseClicked != null)
            {
                TermsOfUseClicked();
            }
        }

        void HandleCloseButton()
        {
            if (CloseButtonClicked != null)
            {
                CloseButtonClicked();
            }
        }

        /// <summary>
        /// Passes the toggle's new value unchanged to subscribers.
        /// </summary>
        void HandleMusicToggle(bool state)
        {
            if (MusicStateChanged != null)
            {
                MusicStateChanged(state);
            }
        }

        void HandleSoundToggle(bool state)
        {
            if (SoundStateChanged != null)
            {
                SoundStateChanged(state);
            }
        }
    }
}
