/*
 * Drives the main menu. AwakeMe shows a version, build and world-variant line and hides the reset
 * button. Play asks the idler to return from idle, and its callback switches to the Game state
 * only while the player's fight index is still within the world's fight list.
 */
using Brivabex;
using Idle.Ui;
using UnityEngine;

namespace Idle
{
    public class MenuUiController : MonoGod
    {
        public IAppStateManager stateManager;
        [SerializeField] private MenuUiView view;

        protected override void AwakeMe()
        {
            string worldInfo = string.Format("{0} ({1}) - {2}", AppVersion.Version, AppVersion.BuildNumber, User.Options.GetWorldVariant());

            view.SetWorldInfo(worldInfo);
            view.SetResetButtonActive(false);
        }

        public void OnPlayButton()
        {
            Root.Instance.Session.Idler.ReturnFromIdle(resp => 
            {
                // With 50 fights, a Progress.Fight of 50 or more leaves the menu in place.
                if (Root.Instance.Session.Player.Progress.Fight < Root.Instance.Session.World.Fights.Count)
                {
                    Root.Instance.States.Trigger(StateConst.Game);
                }
            });
        }

        public void OnResetButton()
        {
            Root.Instance.Reset();
        }
    }
}
