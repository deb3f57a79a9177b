// Engine stand-in: loads the scenes that the host registered, with the engine's scene events.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => EngineHost.ActiveScene?.handle ?? default;

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            EngineHost.QueueLoad(new AsyncOperation(sceneBuildIndex, mode) { allowSceneActivation = true, immediate = true });
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!EngineHost.HasScene(sceneBuildIndex))
            {
                Debug.LogError($"Scene with build index {sceneBuildIndex} is not registered");
                return null;
            }

            AsyncOperation operation = new AsyncOperation(sceneBuildIndex, mode);
            EngineHost.QueueLoad(operation);
            return operation;
        }

        internal static void RaiseLoaded(Scene oldScene, Scene newScene, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                activeSceneChanged?.Invoke(oldScene, newScene);
            }

            sceneLoaded?.Invoke(newScene, mode);
        }

        internal static void ResetState()
        {
            sceneLoaded = null;
            activeSceneChanged = null;
        }
    }
}
