/*
 * Lets plain code hook into Unity's per-frame loops: this component's Update and FixedUpdate raise
 * the static OnUpdate and OnFixedUpdate events. The Instance getter finds an existing forwarder or
 * creates one on a new GameObject named after the type. Both events lose all listeners whenever
 * the active scene changes and when the forwarder is destroyed, so subscribers must register again
 * after either.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class UnityMessageForwarder : MonoBehaviour
{
    private static UnityMessageForwarder _instance;

    public static UnityMessageForwarder Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UnityMessageForwarder>();
                if (_instance == null)
                {
                    var go = new GameObject();
                    _instance = go.AddComponent<UnityMessageForwarder>();
                    go.name = _instance.GetType().ToString();
                }
            }
            return _instance;
        }
    }

    public enum MessageType
    {
        Update,
        FixedUpdate,
    }

    public static UnityEvent OnUpdate = new UnityEvent();
    public static UnityEvent OnFixedUpdate = new UnityEvent();

    private void Start()
    {
        SceneManager.activeSceneChanged += HandleActiveSceneChanged;
    }

    private void HandleActiveSceneChanged(Scene oldScene, Scene newScene)
    {
        OnUpdate.RemoveAllListeners();
        OnFixedUpdate.RemoveAllListeners();
    }

    private void Update()
    {
        OnUpdate?.Invoke();
    }

    private void FixedUpdate()
    {
        OnFixedUpdate?.Invoke();
    }

    private void OnDestroy()
    {
        SceneManager.activeSceneChanged -= HandleActiveSceneChanged;
        OnUpdate.RemoveAllListeners();
        OnFixedUpdate.RemoveAllListeners();
    }
}
