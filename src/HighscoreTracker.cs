/*
 * Tracks run statistics and keeps the best values across runs in highscores.json. Initialize loads
 * the saved bests and subscribes to level-up, enemy-death and upgrade events to update the current
 * run's stats. Reset, called by GameManager on entering the main menu, merges the run into the
 * bests and saves them. It then clears the run and reloads the file, so the merged bests become
 * the next baseline.
 */
using Newtonsoft.Json;
using System.IO;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZenleVia;

public static class HighscoreTracker
{
    private static Highscore previousHighscores;
    private static Dictionary<string, float> currentHighscores = new Dictionary<string, float>();

    private static string Path => System.IO.Path.Combine(Application.persistentDataPath, "highscores.json");

    public static ReadOnlyDictionary<string, float> CurrentHighscores => new ReadOnlyDictionary<string, float>(currentHighscores);
    public static Highscore PreviousHighscores => previousHighscores;

    public static void Initialize()
    {
        LoadScores();

        // Player Level holds the latest level reached, not a count.
        PlayerCharacter.OnLevelUp += (newLevel) =>
        {
            if (!currentHighscores.TryAdd("Player Level", newLevel))
            {
                currentHighscores["Player Level"] = newLevel;
                Debug.Log($"{currentHighscores["Player Level"]}" + "Player Level");

            }
        };

        EnemyManager.OnEnemyDeath += _ =>
        {
            // Counters start at 1 on the first event and then grow by one per event; only the
            // later increments are logged.
            if (!currentHighscores.TryAdd("Enemies Killed", 1))
            {
                currentHighscores["Enemies Killed"] += 1;
                Debug.Log($"{currentHighscores["Enemies Killed"]}" + "Enemies Killed");
            }
        };

        UpgradeManager.UpgradeEarned += _ =>
        {
            if (!currentHighscores.TryAdd("Upgrades Earned", 1))
            {
                currentHighscores["Upgrades Earned"] += 1;
                Debug.Log($"{currentHighscores["Upgrades Earned"]}" + "Upgrades Earned");
            }
        };
    }

    public static void Reset()
    {
        SaveScores();
        currentHighscores = new Dictionary<string, float>();
        Debug.Log("RESET");
        LoadScores();
    }

    /// <summary>
    /// Lists stats that beat the saved value or have no saved value; the list is empty when no save
    /// file was loaded.
    /// </summary>
    private static string[] GetNewHighscores()
    {
        if (previousHighscores == null)
        {
            return new string[0];
        }

        List<string> newHighscores = new List<string>();
        foreach (var (current, val) in currentHighscores)
        {
            if (previousHighscores.HighScores.TryGetValue(current, out float prevVal))
            {
                if (val > prevVal)
                {
                    newHighscores.Add(current);
                }
            }
            else
            {
                newHighscores.Add(current);
            }
        }

        return newHighscores.ToArray();
    }

    private static void SaveScores()
    {
        Highscore scores = null;

        if (previousHighscores == null)
        {
            scores = new Highscore(currentHighscores);
        }
        else
        {
            // Merge example: saved {Player Level 5, Enemies Killed 40} and run {Player Level 3,
            // Enemies Killed 55, Upgrades Earned 2} are saved as {Player Level 5, Enemies Killed
            // 55, Upgrades Earned 2}.
            Dictionary<string, float> newScores = new Dictionary<string, float>(previousHighscores.HighScores);

            string[] newHighscores = GetNewHighscores();
            foreach (var highscore in newHighscores)
            {
                if (currentHighscores.TryGetValue(highscore, out float value))
                {
                    newScores[highscore] = value;
                }
            }

            scores = new Highscore(newScores);
        }

        string json = JsonConvert.SerializeObject(scores, Formatting.Indented);
        File.WriteAllText(Path, json);
    }

    private static void LoadScores()
    {
        // Without a file, PreviousHighscores keeps its value, which is null before any save.
        if (!File.Exists(Path))
        {
            return;
        }

        string json = File.ReadAllText(Path);
        previousHighscores = JsonConvert.DeserializeObject<Highscore>(json);
    }
}
