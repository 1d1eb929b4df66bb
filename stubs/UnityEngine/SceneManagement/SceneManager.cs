// Stand-in for the Unity engine: scenes are not loaded here; the index asked for is kept for the host to read.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int lastLoaded { get; internal set; } = -1;

        /// <summary>
        /// Only records the index; Unity loads the scene.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            lastLoaded = sceneBuildIndex;
        }
    }
}
