/*
 * Boots the app. Built-in texts are loaded from Resources first. The existing session is reused,
 * or a new one is built with world and text loaders, and the coroutine waits for it to load. On
 * success the session is stored on Root, its pause, quit and reset handlers are hooked, and the
 * Menu state is triggered no sooner than MinBootTime seconds after Enter. If the load fails, the
 * coroutine stops and no state change happens.
 */
using System.Collections;
using Brivabex;
using Idle.Battle;
using Idle.User;

using UnityEngine;

namespace Idle
{
    public class BootState : MonoGod, IAppState
    {
        /// <summary>
        /// Minimum seconds between Enter and the switch to Menu, counted in unscaled time.
        /// </summary>
        private const float MinBootTime = 3f;
        private float startBootTime;

        public void Enter()
        {
            // Read again at the end of BootCoroutine to work out how much of MinBootTime is left.
            startBootTime = Time.fixedUnscaledTime;
            Boot();
        }

        public void Boot()
        {
            StartCoroutine(BootCoroutine());
        }

        private IEnumerator BootCoroutine()
        {
            Root.Instance.Services.Resolve<Brivabex.Sl.IText>()
                .Load(Utils.DefaultJsonSerializer.FromJson<Brivabex.Data.Texts>(
                    Resources.Load<TextAsset>(PathConst.BuildInTextsPath).text));
            Session session = Root.Instance.Session ?? new Session(
                new Loader(PathConst.LocalWorldPath, UrlConst.GetWorldUrl()),
                new Loader(PathConst.LocalTextsPath, UrlConst.GetTextsUrl()),
                new Data.WorldConverter(),
                new Battle.Passive(Root.Instance.Services.Resolve<IPrefs>()),
                new ErrorHandler());
            bool sessionLoadSuccesfull = false;
            // The callback sets the flag before this yield returns; it stays false if the callback
            // never reports success.
            yield return StartCoroutine(session.Load(succ => { sessionLoadSuccesfull = succ; }));
            if (!sessionLoadSuccesfull)
            {
                yield break;
            }

            Root.Instance.Session = session;

            Root.Instance.ApplicationPause += session.HandleApplicationPause;
            Root.Instance.ApplicationQuit += session.HandleApplicationQuit;
            Root.Instance.ApplicationReset += session.HandleApplicationReset;

            // If loading took 1.2 s, this waits 1.8 s more; if it took longer than 3 s, Max clamps
            // the wait to zero.
            yield return new WaitForSeconds(Mathf.Max(0f, MinBootTime - (Time.fixedUnscaledTime - startBootTime)));
            Root.Instance.States.Trigger(StateConst.Menu);
        }

        public void Exit()
        {

        }

        public void UpdateLoop()
        {

        }
    }
}
