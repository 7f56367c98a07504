/*
 * Plays interface click sounds through its own SfxEngine after applying the saved sound and music
 * options at startup; the parameterless click plays ButtonClicked, and the other overload plays
 * the clip it is given.
 */
using Brivabex;
using Brivabex.Idle;
using Idle.User;
using UnityEngine;

namespace Idle.Sfx
{
    public class UiSfxHandler : MonoGod
    {
        public SfxEngine sfxEngine;

        protected override void AwakeMe()
        {
            sfxEngine.SetSoundState(Options.IsSoundOn());
            sfxEngine.SetMusicState(Options.IsMusicOn());
        }

        #region handlers

        public void HandleButtonClick()
        {
            sfxEngine.PlaySfx("ButtonClicked", 0f);
        }

        public void HandleButtonClick(string clipName)
        {
            sfxEngine.PlaySfx(clipName, 0f);
        }

        #endregion
    }
}
