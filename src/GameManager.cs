/*
 * Runs the game's state machine. It holds the current GameState and reacts to Escape, player death
 * and scene loads. For each state it shows a menu, eases Time.timeScale and music pitch, and picks
 * the input action map. Other code reads the static CurrentGameState and GameIsPaused and calls
 * SwitchState on Instance. The first instance persists across scene loads and sets up option and
 * highscore storage in Awake.
 */
using System;
using UnityEngine;
using System.Threading;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.Audio;
using ZenleVia;

/// <summary>
/// The negative execution order runs this Awake before default-order scripts, so Instance, options
/// and highscores exist by the time their Awake and OnEnable run, as UpgradeManager.OnEnable needs.
/// </summary>
[DefaultExecutionOrder(-5)]
public class GameManager : MonoBehaviour
{
    public static GameState CurrentGameState { get; private set; }

    /// <summary>
    /// Upgrade counts as paused too, since both states ease the time scale to 0.
    /// </summary>
    public static bool GameIsPaused => CurrentGameState is GameState.Paused or GameState.Upgrade;

    public static GameManager Instance { get; private set; }

    private PlayerCharacter player;
    /// <summary>
    /// The player is looked up on first use and again after the cached one is destroyed; each fresh
    /// lookup hooks that player's death to the GameOver switch.
    /// </summary>
    public PlayerCharacter Player
    {
        get {
            if (player == null)
            {
                player = FindAnyObjectByType<PlayerCharacter>();
                if (player.TryGetComponent(out PlayerHealth health))
                {
                    health.OnDeath.AddListener(HandlePlayerDeath);
                }
            }

            return player; 
        }
    }

    public PlayerInput PlayerInput { get; private set; }

    public event UnityAction OnGameOver;

    [SerializeField] private AudioMixer audioMixer;

    private CancellationToken cancellationToken;

    private void Awake()
    {
        // A later duplicate destroys itself, so only the first manager, kept by DontDestroyOnLoad,
        // stays live.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        // Cached so a running time-scale lerp is cancelled when this object is destroyed.
        cancellationToken = destroyCancellationToken;
        PlayerInput = GetComponent<PlayerInput>();

        GameOptionsManager.Initialize();
        HighscoreTracker.Initialize();
    }

    private void OnEnable()
    {
        SceneManager.sceneLoaded += HandleSceneLoaded;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= HandleSceneLoaded;
    }

    private void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
        {
            return;
        }

        // Escape only toggles between Gameplay and Paused; in MainMenu, Upgrade or GameOver it
        // does nothing.
        if (CurrentGameState is not (GameState.Paused or GameState.Gameplay))
        {
            return;
        }

        SwitchState(CurrentGameState == GameState.Gameplay ? GameState.Paused : GameState.Gameplay);
    }

    private void HandlePlayerDeath(IDamageable damageable)
    {
        SwitchState(GameState.GameOver);
    }

    public void SwitchState(GameState newState)
    {
        CurrentGameState = newState;
        // Every state except Gameplay falls through to the UI action map; Gameplay returns early
        // to keep the Player map.
        switch (newState)
        {
            case GameState.MainMenu:
                // Setting 1 first makes LerpTimeScale find the target already reached and snap, so
                // the main menu is unpaused at once with music pitch 1.
                Time.timeScale = 1;
                HighscoreTracker.Reset();
                LerpTimeScale(false, true);
                break;
            case GameState.Gameplay:
                UIMenuManager.HideAll();              
                LerpTimeScale(false, true);
                SetGameInput();
                return;
            case GameState.Paused:
                UIMenuManager.Show<PauseMenuUI>();
                LerpTimeScale(true, true);
                break;
            case GameState.Upgrade:
                UIMenuManager.Show<ZenleVia.UpgradeMenuUI>();
                LerpTimeScale(true);
                break;
            case GameState.GameOver:
                UIMenuManager.Show<GameOverMenuUI>();
                LerpTimeScale(true);
                OnGameOver?.Invoke();
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(newState), newState, null);
        }

        SetUIInput();
    }

    /// <summary>
    /// Eases the time scale over one second of unscaled time, because scaled time stops advancing
    /// as the scale nears 0. It always starts from 1 or 0, not from the current scale: pausing
    /// gives 1 at the start, about 0.5 after half a second, then exactly 0. If the scale already
    /// equals the target it snaps and sets MusicPitch even when lerpMusic is false. Cancellation
    /// through the destroy token throws out of the await and skips the final assignment.
    /// </summary>
    private async void LerpTimeScale(bool paused, bool lerpMusic = false)
    {
        float startVal = paused ? 1 : 0;
        float endVal = paused ? 0 : 1;

        if (Mathf.Approximately(Time.timeScale, endVal))
        {
            Time.timeScale = endVal;
            audioMixer.SetFloat("MusicPitch", endVal);
            return;
        }

        await InterpolationUtilities.LerpFloatAsyncUnscaled(startVal, endVal, 1, (lerpedVal) =>
        {
            Time.timeScale = lerpedVal;
            if (lerpMusic)
            {
                audioMixer.SetFloat("MusicPitch", lerpedVal);
            }
        }, useTokenCancel: cancellationToken);

        Time.timeScale = endVal;
        if (lerpMusic)
        {
            audioMixer.SetFloat("MusicPitch", endVal);
        }
    }
    
    private void HandleSceneLoaded(Scene newScene, LoadSceneMode loadSceneMode)
    {
        // Loading the scene at build index 1 starts gameplay.
        if (newScene.buildIndex == 1)
        {
            SwitchState(GameState.Gameplay);
        }
    }

    private void SetUIInput()
    {
        PlayerInput.SwitchCurrentActionMap("UI");
    }

    private void SetGameInput()
    {
        PlayerInput.SwitchCurrentActionMap("Player");
    }
}
