/*
 * On entering, this menu state loads the menu scene and starts a coroutine. After one second, the
 * coroutine shows the news window if the world enables news and the saved lastchangelogshown value
 * is missing or differs from the world version.
 */
using System;
using System.Collections;
using Brivabex;
using Idle.Ui;
using Idle.User;
using Idle.Data;
using UnityEngine;

namespace Idle
{
    public class MenuState : MonoGod, IAppState
    {
        public void Enter()
        {
            CmRoot.LoadScene("menu");
            StartCoroutine(UpdateCoroutine());
        }

        private IEnumerator UpdateCoroutine()
        {
            yield return new WaitForSeconds(1);

            if (Root.Instance.Session.World.WorldInfo.ShowNews &&
                (!Root.Instance.Services.Resolve<IPrefs>().HasKey("lastchangelogshown") ||
                Root.Instance.Services.Resolve<IPrefs>().GetInt("lastchangelogshown") !=
                Root.Instance.Session.World.WorldInfo.Version))
            {
                yield return StartCoroutine(ShowNews());
            }
        }

        private IEnumerator ShowNews()
        {
            bool open = true;
            ScrollWindowController.Show(Root.Instance.Session.World.WorldInfo.News, () => { open = false; });
            // The version is saved while the window is still open, so the news counts as shown as
            // soon as it appears.
            Root.Instance.Services.Resolve<IPrefs>()
                .Save("lastchangelogshown", Root.Instance.Session.World.WorldInfo.Version);
            // Waits frame by frame until the window's close callback clears open, so the calling
            // coroutine finishes only after the window closes.
            while (open)
            {
                yield return null;
            }
        }

        public void Exit()
        {
        }

        public void UpdateLoop()
        {
        }
    }
}
