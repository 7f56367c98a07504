/*
 * Opens the options window and connects its view to game actions. Show builds one instance from a
 * prefab, calls Init, then places it under a canvas. Init copies the version, music and sound
 * settings into the view and attaches one handler per view event. The handlers open other windows,
 * external pages or a mail client, confirm and run a progress reset, or pass the audio toggles to
 * User.Options.
 */
using System;
using Brivabex.Sl;
using UnityEngine;

namespace Idle.Ui
{
    [RequireComponent(typeof(OptionsWindowView))]
    public class OptionsWindowController : Brivabex.MonoGod
    {
        [SerializeField] private OptionsWindowView view;

        /// <summary>
        /// Does nothing when an OptionsWindowController already exists in the scene, so repeated
        /// taps never stack two options windows.
        /// </summary>
        public static void Show()
        {
            if (FindObjectOfType<OptionsWindowController>() == null)
            {
                GameObject prefab = Root.Instance.Services.Resolve<IResource>().Load<GameObject>("Prefabs/Ui/OptionsWindow");
                GameObject go = Root.Instance.Services.Resolve<IResource>().MakeInstance(prefab);

                go.GetComponent<OptionsWindowController>().Init();

                // Parents the window under the first Canvas found and moves it to the last
                // sibling, so it draws above that canvas's other children.
                go.transform.SetParent(FindObjectOfType<Canvas>().transform);
                go.transform.SetAsLastSibling();
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                ((RectTransform)go.transform).offsetMax = Vector3.one;
                ((RectTransform)go.transform).offsetMin = Vector3.zero; 
            }
        }

        public void Init()
        {
            // Produces text such as "1.2 (45) - B" for version 1.2, build 45 and world variant B.
            view.SetVersion(string.Format("{0} ({1}) - {2}", AppVersion.Version, AppVersion.BuildNumber, User.Options.GetWorldVariant()));
            // The toggles are set before any handler below is attached, so a value-changed
            // notification raised here reaches no controller handler and is not passed back to
            // User.Options during setup.
            view.SetMusic(User.Options.IsMusicOn());
            view.SetSound(User.Options.IsSoundOn());

            view.ResetButtonClicked += HandleReset;
            view.CloseButtonClicked += HandleClose;
            view.SurveyButtonClicked += HandleSurvey;
            view.UpdatesButtonClicked += HandleUpdates;
            view.SupportButtonClicked += HandleSupport;
            view.HelpButtonClicked += HandleHelp;
            view.CheatButtonClicked += HandleCheat;
            view.TermsOfUseClicked += HandleTermsOfUse;
            view.SoundStateChanged += HandleSoundStateChanged;
            view.MusicStateChanged += HandleMusicStateChanged;
            view.PrivacyPolicyClicked += HandlePrivacyPolicy;
        }

        /// <summary>
        /// Only starts the view's close animation; nothing here destroys the window.
        /// </summary>
        private void HandleClose()
        {
            view.Close();
        }

        private void HandleReset()
        {
            // Asks for confirmation first, and only the yes callback runs Root.Instance.Reset.
            DialogWindowController.Show(Root.Instance.Services.Resolve<IText>().GetText("STR_RESET_PROGRESS"),
                                        DialogSettings.DefaultYesNo(),
                                        () =>
                                        {
                                            Root.Instance.Reset();
                                        },
                                        null);
        }

        private void HandleSurvey()
        {
            SurveyWindowController.Show(Root.Instance.Session.World.Survey);
        }

        private void HandleUpdates()
        {
            ScrollWindowController.Show(Root.Instance.Session.World.WorldInfo.News);
        }

        private void HandleHelp()
        {
            ScrollWindowController.Show(Root.Instance.Services.Resolve<IText>().GetNonCapitalizedText("STR_HELP_IN_OPTIONS"));
        }

        private void HandlePrivacyPolicy()
        {
            Application.OpenURL("http://publisher.example/privacypolicy/sliderheroes");
        }

        private void HandleCheat()
        {
            CheatWindowController.Show();
        }

        private void HandleSupport()
        {
            // Subject and body are percent-encoded so spaces, ampersands or question marks in the
            // localized text cannot break the query; "a & b" becomes "a%20%26%20b". The support
            // address is inserted as is.
            string address = string.Format("mailto:{0}?subject={1}&body={2}", 
                                           Root.Instance.Session.World.Links.SupportEmail, 
                                           Uri.EscapeDataString(Root.Instance.Services.Resolve<IText>().GetNonCapitalizedText("STR_SUPPORT_EMAIL_SUBJECT")), 
                                           Uri.EscapeDataString(Root.Instance.Services.Resolve<IText>().GetNonCapitalizedText("STR_SUPPORT_EMAIL_BODY")));
            Application.OpenURL(address);
        }

        private void HandleTermsOfUse()
        {
            Application.OpenURL("http://publisher.example/termsofuse/sliderheroes");
        }

        /// <summary>
        /// Passes the new toggle state straight to User.Options.
        /// </summary>
        private void HandleMusicStateChanged(bool state)
        {
            User.Options.SetMusic(state);
        }

        private void HandleSoundStateChanged(bool state)
        {
            User.Options.SetSound(state);
        }
    }
}
