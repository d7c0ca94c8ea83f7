// Stand-in for the Unity engine (UnityEngine.SceneManagement.SceneManager, LoadSceneMode): scenes the host registered.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    /// <summary>A load takes effect at the end of the frame (EngineHost.RegisterScene gives the builders).</summary>
    public class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineHost.LoadScene(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.LoadScene(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return EngineHost.LoadScene(sceneName); }
    }
}
