// Plain stand-in for the Unity engine that lets the project's code run: scenes are the builders the host registered
// (EngineHost.RegisterScene); loading runs one at once, unloading destroys its root at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.LoadScene(sceneName, mode);
        public static AsyncOperation UnloadSceneAsync(string sceneName) => Engine.UnloadScene(sceneName);
    }
}
