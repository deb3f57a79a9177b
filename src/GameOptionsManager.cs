/*
 * Keeps player settings in memory and persists them as JSON in the persistent data folder.
 * Initialize reads the saved file, or, when none exists, seeds defaults from a Resources asset and
 * saves them. Each setter updates the in-memory dictionary, raises its change event so listeners
 * can react, and rewrites the whole file.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using UnityEngine;
using ZenleVia;

public static class GameOptionsManager
{
    private const string PATH = "/options.json";
    private static string FilePath => Application.persistentDataPath + PATH;

    private static GameOptions gameOptions = new GameOptions();

    public static event Action<string, float> OnFloatOptionChanged;
    public static event Action<string, bool> OnBoolOptionChanged;

    public static void Initialize()
    {
        if (!File.Exists(FilePath))
        {
            LoadDefaultOptions();
            return;
        }
        else
        {
            LoadOptions();
        }
    }

    /// <summary>
    /// Each Set call below fires its event and saves, so seeding writes the file five times plus a
    /// final save.
    /// </summary>
    public static void LoadDefaultOptions()
    {
        DefaultOptionsSO defaultOptions = Resources.Load<DefaultOptionsSO>("Settings/DefaultOptions");

        SetFloatOption("MainVolume", defaultOptions.MainVolume);
        SetFloatOption("MusicVolume", defaultOptions.MusicVolume);
        SetFloatOption("SfxVolume", defaultOptions.SfxVolume);
        SetBoolOption("DamagePopups", defaultOptions.DamagePopupsEnabled);
        SetBoolOption("ResourcePercentages", defaultOptions.ResourcePercentages);
        SaveOptions();
    }

    public static void LoadOptions()
    {
        string json = File.ReadAllText(FilePath);
        // Replaces the whole options object without raising change events, so listeners must read
        // the values themselves after loading.
        gameOptions = JsonConvert.DeserializeObject<GameOptions>(json);
    }

    public static void SaveOptions()
    {
        string json = JsonConvert.SerializeObject(gameOptions, Formatting.Indented);
        File.WriteAllText(FilePath, json);
    }

    public static float GetFloatOption(string key)
    {
        if (gameOptions.floatOptions.TryGetValue(key, out float val))
        {
            return val;
        }

        Debug.LogWarning($"Option \"{key}\" not found.");
        // A missing float key falls back to 1 after a warning; a missing bool key falls back to
        // false.
        return 1;
    }

    public static bool GetBoolOption(string key)
    {
        if (gameOptions.boolOptions.TryGetValue(key, out bool val))
        {
            return val;
        }

        Debug.LogWarning($"Option \"{key}\" not found.");
        return false;
    }

    public static void SetFloatOption(string key, float value)
    {
        gameOptions.floatOptions[key] = value;
        OnFloatOptionChanged?.Invoke(key, value);
        SaveOptions();
    }

    public static void SetBoolOption(string key, bool value)
    {
        gameOptions.boolOptions[key] = value;
        OnBoolOptionChanged?.Invoke(key, value);
        SaveOptions();
    }

    public static int GetCurrentMonitor()
    {
        // Get the current display index from PlayerPrefs
        return PlayerPrefs.GetInt("UnitySelectMonitor", 0); // Default is 0
    }
}
