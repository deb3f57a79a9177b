/*
 * Drives the main menu scene through the command host and checks what it shows and writes: the
 * default options file and mixer volumes, the settings, highscores and upgrades panels, the
 * loading screen on the way into the run, and quitting. Each test starts from an empty data
 * folder, so a file written before Start stands for stored player data.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZenleVia;

/// <summary>The main menu scene and the way into the run.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void StartOpensMainMenuWritesDefaultOptionsAndSetsVolumes()
    {
        Start();

        Newtonsoft.Json.Linq.JObject options = Json("options.json");
        // A fresh folder has no options file, so Start writes the defaults, and a main volume of 1
        // maps to 0 dB on the mixer.
        Assert.Equal(1f, (float)options["floatOptions"]["MainVolume"]);
        Assert.True((bool)options["boolOptions"]["ResourcePercentages"]);
        Assert.False((bool)options["boolOptions"]["DamagePopups"]);
        Assert.Equal(0f, Db("MainVolume"));
        Assert.Equal(GameState.MainMenu, GameManager.CurrentGameState);
        Assert.True(Find("MainMenu/Play").activeInHierarchy);
        // With no stored scores the list still shows one panel, carrying a placeholder title.
        Assert.Equal("No Highscores Achieved", Text("MainMenu/HighscoresMenu/Panel/Content/Highscore(Clone)/Title"));
    }

    [Fact]
    public void SettingsShowStoredValuesAndSaveChanges()
    {
        Start();
        Do("button Settings");
        Assert.True(Find("MainMenu/SettingsMenu/Panel").activeSelf);
        Assert.Equal(1f, Find("MainMenu/SettingsMenu/Panel/MainVolume").GetComponent<Slider>().value);
        Assert.True(Find("MainMenu/SettingsMenu/Panel/ResourcePercentages").GetComponent<Toggle>().isOn);

        Do("slider MainVolume 0.5", "toggle ResourcePercentages off");

        Newtonsoft.Json.Linq.JObject options = Json("options.json");
        Assert.Equal(0.5f, (float)options["floatOptions"]["MainVolume"]);
        Assert.False((bool)options["boolOptions"]["ResourcePercentages"]);
        // Half volume gives -6.02 dB, matching 20·log10(0.5), and both changes are already in the
        // file without any save button.
        Assert.Equal(-6.02f, Db("MainVolume"), 2);
        // Only one display is listed, so the dropdown has a single option.
        Assert.Equal(new[] { "Display: 0" }, Find("MainMenu/SettingsMenu/Panel/Displays").GetComponent<TMP_Dropdown>().options.Select(o => o.text));
    }

    [Fact]
    public void HighscoresListShowsOnePanelPerStoredScore()
    {
        File.WriteAllText(Path.Combine(Folder, "highscores.json"), "{ \"HighScores\": { \"Player Level\": 4, \"Enemies Killed\": 25 } }");
        Start();
        Do("button Settings");
        // Hiding a menu that is not open must not throw, since Dispose fails the test on any
        // script exception.
        UIMenuManager.Hide<UpgradesListMenuUI>();
        Do("button Highscores");
        // Opening the highscores menu closes the settings menu.
        Assert.False(UIMenuManager.GetMenu<SettingsMenuUI>().IsOpen);

        Transform content = Find("MainMenu/HighscoresMenu/Panel/Content").transform;
        // Panels follow the order of the stored file, one per score, with title and value in
        // separate texts.
        Assert.Equal(new[] { "Player Level: 4", "Enemies Killed: 25" }, content.Cast<Transform>().Select(p => $"{p.Find("Title").GetComponent<TMP_Text>().text}: {p.Find("Score").GetComponent<TMP_Text>().text}"));
    }

    [Fact]
    public void UpgradesListShowsEveryUpgradeWithFilledDescription()
    {
        Start();
        Do("button Upgrades");

        UpgradeButtonProperties[] entries = Find("MainMenu/UpgradesMenu/Content").GetComponentsInChildren<UpgradeButtonProperties>();
        Assert.Equal(Setup.AllUpgrades.Upgrades.Select(u => u.UpgradeName), entries.Select(e => e.UpgradeNameText.text));
        // No description may keep a bracketed placeholder; the first entry shows values filled in
        // from its ability.
        Assert.DoesNotContain(entries, e => e.UpgradeDescriptionText.text.Contains('['));
        Assert.Equal("Fire at the cursor. Damage: 30, Knockback: 5. Status Effect: StatusEffect", entries[0].UpgradeDescriptionText.text);
    }

    [Fact]
    public void PlayLoadsTheRunBehindTheLoadingScreen()
    {
        Start();
        Do("button Play");
        GameObject panel = Find("SceneLoader/LoadingScreen/Panel");
        Assert.True(panel.activeSelf);
        Assert.NotEqual("", Text("SceneLoader/LoadingScreen/Panel/Tip"));
        Frames(2);
        // Two frames into the load the bar sits strictly between its ends.
        Assert.InRange(Find("SceneLoader/LoadingScreen/Panel/Progress").GetComponent<Image>().fillAmount, 0.1f, 0.9f);

        Until(() => SceneManager.GetActiveScene().buildIndex == 1 && !panel.activeSelf, 30);
        Assert.Equal(1f, Find("SceneLoader/LoadingScreen/Panel/Progress").GetComponent<Image>().fillAmount);
        Assert.Equal(GameState.Gameplay, GameManager.CurrentGameState);
        // Entering gameplay switches the input to the Player action map.
        Assert.Equal("Player", GameManager.Instance.GetComponent<PlayerInput>().currentActionMap.name);
    }

    [Fact]
    public void QuitButtonQuits()
    {
        Start();
        Do("button Quit");

        Assert.True(Application.isQuitting);
    }
}
