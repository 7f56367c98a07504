// Stand-in for Unity: loads a scene from the host's scene table at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Builds.RequestScene(sceneName);
        }
    }
}
