// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity is not rebuilt here): the host builds the scene again.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.LoadScene(sceneBuildIndex);
        }
    }
}
