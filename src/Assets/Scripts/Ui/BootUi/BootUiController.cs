/*
 * Boot screen controller that shows the app version and handles the world switcher buttons. Each
 * button first hides the "WorldSwitcher" child, then either resets Root or stores the chosen
 * server world in the user options. ShowWorldSwitcher waits three seconds, hides the switcher and
 * calls Boot on the first BootState found.
 */
using System.Collections;
using Brivabex;
using Brivabex.Ui;
using Idle.Ui;
using UnityEngine;

namespace Idle
{
    public class BootUiController : MonoGod
    {
        [SerializeField] private BootUiView view;

        protected override void AwakeMe()
        {
            // For example, version "1.2" with build number 34 is shown as "1.2 (34)".
            var version = string.Format("{0} ({1})", AppVersion.Version, AppVersion.BuildNumber);
            view.SetAppVersion(version);
        }

        private IEnumerator ShowWorldSwitcher()
        {
            yield return new WaitForSeconds(3f);
            HideWorldSwitcher();
            FindObjectOfType<BootState>().Boot();
        }

        public void OnReset()
        {
            HideWorldSwitcher();

            Root.Instance.Reset();
        }

        public void OnDevWorldSet()
        {
            HideWorldSwitcher();

            User.Options.SetWorldVariant(ServerConst.Server.Dev);
        }

        public void OnLiveWorldSet()
        {
            HideWorldSwitcher();

            User.Options.SetWorldVariant(ServerConst.Server.Live);
        }

        public void OnPreviewWorldSet()
        {
            HideWorldSwitcher();

            User.Options.SetWorldVariant(ServerConst.Server.Preview);
        }

        private void HideWorldSwitcher()
        {
            // Find returns null when there is no child at the path "WorldSwitcher", and reading
            // gameObject then throws.
            transform.Find("WorldSwitcher").gameObject.SetActive(false);
        }
    }
}
