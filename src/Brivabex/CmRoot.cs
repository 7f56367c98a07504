/*
 * Abstract persistent root: on Awake it survives scene loads, creates a fresh ServiceLocator and
 * calls OnInit so subclasses can register services. It relays application pause and quit as
 * events, and Reset raises ApplicationReset, destroys itself and reloads scene 0.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brivabex
{
    public abstract class CmRoot : MonoGod
    {
        public ServiceLocator Services { get; private set; }

        public IAppStateManager States
        {
            // Resolves on every access and throws if no IAppStateManager was registered.
            get { return Services.Resolve<IAppStateManager>(); }
        }

        public event Action<bool> ApplicationPause;
        public event Action ApplicationQuit;
        public event Action ApplicationReset;

        protected override void AwakeMe()
        {
            DontDestroyOnLoad(gameObject);
            // Created before OnInit, so subclasses can register into it there.
            Services = new ServiceLocator();
            OnInit();
        }

        protected virtual void OnInit()
        {
        }

        public void Reset()
        {
            ApplicationReset?.Invoke();
            Destroy(gameObject);
            SceneManager.LoadScene(0);
        }

        public static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
        }

        private void OnApplicationPause(bool paused)
        {
            ApplicationPause?.Invoke(paused);
        }

        private void OnApplicationQuit()
        {
            ApplicationQuit?.Invoke();
        }
    }
}
