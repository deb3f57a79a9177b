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

        internal static void RaiseActiveChanged(Scene oldScene, Scene newScene) => Raise(() => activeSceneChanged?.Invoke(oldScene, newScene));

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode) => Raise(() => sceneLoaded?.Invoke(scene, mode));

        private static void Raise(System.Action raise)
        {
            try
            {
                raise();
            }
            catch (System.Exception e)
            {
                EngineHost.ReportException(e);
            }
        }

        internal static void ResetState()
        {
            sceneLoaded = null;
            activeSceneChanged = null;
        }
    }
}
