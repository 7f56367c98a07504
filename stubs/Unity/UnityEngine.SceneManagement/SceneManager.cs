// Stand-in for Unity: loads a scene from the host's scene table at the end of the frame; build index 0 is the first scene loaded.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Builds.RequestScene(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Builds.RequestScene(sceneBuildIndex == 0 ? Builds.FirstScene : null);
        }
    }
}
