// Stand-in for Unity: the application's paths, frame rate, quit and URL opening.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "save");

        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            EngineLog.Line("[open url] " + url);
        }
    }
}
