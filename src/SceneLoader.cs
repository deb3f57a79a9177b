/*
 * Persistent singleton that loads scenes asynchronously behind a loading screen showing progress.
 * Only one load runs at a time; calls made during a load are ignored, not queued. The loading
 * screen and destroy token are fetched in Start, so loads must begin after Start has run.
 */
using System.Threading;
using System.Threading.Tasks;

using UnityEngine;
using UnityEngine.SceneManagement;

using ZenleVia;

public class SceneLoader : NSMonoBehaviour
{
    private LoadingScreen loadingScreen;
    private CancellationToken cancellationToken;

    private bool isLoading = false;

    public static SceneLoader Instance { get; private set; }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            Logger.LogWarning("Another instance of SceneLoader already exists!", this);
        }
    }

    private void Start()
    {
        loadingScreen = GetComponentInChildren<LoadingScreen>();
        cancellationToken = destroyCancellationToken;
    }

    public async void LoadScene(int sceneBuildIndex, LoadSceneMode loadSceneMode = LoadSceneMode.Single)
    {
        await LoadSceneAsync(sceneBuildIndex, loadSceneMode);
    }

    private async Task LoadSceneAsync(int sceneBuildIndex, LoadSceneMode loadSceneMode = LoadSceneMode.Single)
    {
        if (isLoading)
        {
            return;
        }

        isLoading = true;
        loadingScreen.Show();
        loadingScreen.SetProgress(0f);

        AsyncOperation loadOperation = SceneManager.LoadSceneAsync(sceneBuildIndex, loadSceneMode);
        // Without an operation, the screen is hidden again at once.
        if (loadOperation != null)
        {
            loadOperation.allowSceneActivation = false;
            while (!loadOperation.isDone && !cancellationToken.IsCancellationRequested)
            {
                // Unity holds progress at 0.9 while activation is off, so dividing by 0.9 maps
                // loading onto the full bar (0.45 shows as 0.5). Reaching 0.9 then allows
                // activation, so isDone can become true.
                float progress = Mathf.Clamp01(loadOperation.progress / 0.9f);
                loadingScreen.SetProgress(progress);

                if (loadOperation.progress >= 0.9f)
                {
                    loadOperation.allowSceneActivation = true;
                }

                await Task.Yield();
            }
        }

        loadingScreen.Hide();
        isLoading = false;
    }
}
