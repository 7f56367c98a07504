/*
 * Reads and writes player options through the IPrefs service, which is resolved from
 * Root.Instance.Services on every call rather than cached. Music and sound flags are stored as 1
 * or 0 under the keys music and sound. Setters save the flag first, then push the new state to any
 * UiSfxHandler and BattleSfxHandler found in the scene, skipping whichever is absent.
 */
using Brivabex;
using Idle.Sfx;
using UnityEngine;

namespace Idle.User
{
    public static class Options
    {
        public static void SetWorldVariant(ServerConst.Server server)
        {
            IPrefs prefs = Root.Instance.Services.Resolve<IPrefs>();
            // The variant is saved as its enum name in text form, not as a number.
            prefs.Save("WorldVariant", server.ToString());
        }

        public static ServerConst.Server GetWorldVariant()
        {
            return ServerConst.Server.Live;
        }

        public static bool IsMusicOn()
        {
            IPrefs prefs = Root.Instance.Services.Resolve<IPrefs>();
            // Any stored value other than 1, such as 0 or 2, reads as off.
            if (prefs.HasKey("music"))
                return prefs.GetInt("music") == 1 ? true : false;

            // With no saved key the option defaults to on, and sound follows the same rule.
            return true;
        }

        public static void SetMusic(bool on)
        {
            IPrefs prefs = Root.Instance.Services.Resolve<IPrefs>();
            prefs.Save("music", on ? 1 : 0);

            var uiSfx = GameObject.FindObjectOfType<UiSfxHandler>();
            var battleSfx = GameObject.FindObjectOfType<BattleSfxHandler>();
            if (uiSfx != null)
                uiSfx.sfxEngine.SetMusicState(on);
            if (battleSfx != null)
                battleSfx.sfxEngine.SetMusicState(on);
        }

        public static bool IsSoundOn()
        {
            IPrefs prefs = Root.Instance.Services.Resolve<IPrefs>();
            if (prefs.HasKey("sound"))
                return prefs.GetInt("sound") == 1 ? true : false;

            return true;
        }

        public static void SetSound(bool on)
        {
            IPrefs prefs = Root.Instance.Services.Resolve<IPrefs>();
            prefs.Save("sound", on ? 1 : 0);

            var uiSfx = GameObject.FindObjectOfType<UiSfxHandler>();
            var battleSfx = GameObject.FindObjectOfType<BattleSfxHandler>();
            if (uiSfx != null)
                uiSfx.sfxEngine.SetSoundState(on);
            if (battleSfx != null)
                battleSfx.sfxEngine.SetSoundState(on);
        }
    }
}
