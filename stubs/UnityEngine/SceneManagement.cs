// Engine stand-in for Unity: UnityEngine.SceneManagement. Scenes are not written: loading "X"
// makes a root object "X" holding the component class named XScene, done at once. A single load
// destroys the other scenes' roots, except objects given to DontDestroyOnLoad.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }

        public GameObject[] GetRootGameObjects()
        {
            var sceneName = name;
            return EnginePlayer.Roots.Where(r => r.sceneName == sceneName).ToArray();
        }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            EnginePlayer.LoadScene(sceneName, mode == LoadSceneMode.Single);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            EnginePlayer.UnloadScene(sceneName);
            return new AsyncOperation();
        }

        public static int sceneCount
        {
            get { return EnginePlayer.SceneNames().Count; }
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene { name = EnginePlayer.SceneNames()[index] };
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene { name = name };
        }
    }
}
