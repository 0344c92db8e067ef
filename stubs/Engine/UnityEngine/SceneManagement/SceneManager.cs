// Stand-in for UnityEngine.SceneManagement's SceneManager (engine not available here): a load request is handed to the host at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return EngineRuntime.RequestSceneLoad(sceneBuildIndex);
        }
    }
}
