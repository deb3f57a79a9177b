/*
 * Plays the example's scenes to pin the game's rules: options and highscores persistence, XP and
 * levelling, upgrade offers and replacement, stat multipliers, status effects, health and death,
 * pool limits, and enemy spawning and movement. Tests mostly start a run, then act directly on
 * game objects by spawning enemies from their pools and calling health, XP and death handlers, and
 * check state, HUD text and written files. Upgrade edits happen between Start, which registers the
 * setup, and Play, so the run sees the edited set. Choose waits out the level-up menu before
 * clicking.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenleVia;
using ZenleVia.ObjectPools;

/// <summary>The rules, branches and error paths that the game rests on, played in the example's scenes.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void Options_StoredFileIsReadBackNotReplacedByDefaults()
    {
        // A stored options file with non-default values; the test checks that it survives start
        // and the settings menu byte for byte.
        string stored = "{ \"floatOptions\": { \"MainVolume\": 0.1, \"MusicVolume\": 1, \"SfxVolume\": 1 }, \"boolOptions\": { \"DamagePopups\": true, \"ResourcePercentages\": false } }";
        File.WriteAllText(Path.Combine(Folder, "options.json"), stored);
        Start();
        Do("button Settings");

        Assert.Equal(stored, File.ReadAllText(Path.Combine(Folder, "options.json")));
        // A stored volume of 0.1 gives -20 dB, matching 20·log10(0.1), and the slider and toggle
        // show the stored values.
        Assert.Equal(-20f, Db("MainVolume"), 3);
        Assert.Equal(0.1f, Find("MainMenu/SettingsMenu/Panel/MainVolume").GetComponent<Slider>().value);
        Assert.False(Find("MainMenu/SettingsMenu/Panel/ResourcePercentages").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void Highscores_MergeKeepsOnlyNewHighsWhenTheRunEnds()
    {
        File.WriteAllText(Path.Combine(Folder, "highscores.json"), "{ \"HighScores\": { \"Upgrades Earned\": 5, \"Enemies Killed\": 1 } }");
        StartRun();
        EnemyCharacter grunt = Spawn<EnemyCharacter>("Enemies", "Grunt", new Vector2(0, 30));
        // Handling the same grunt's death twice counts two kills, which beats the stored 1, while
        // no upgrades are earned, so the stored 5 stays.
        EnemyManager.HandleEnemyDeath(grunt);
        EnemyManager.HandleEnemyDeath(grunt);
        // Damage of 100 ends the run and brings up the game over menu whose button is pressed
        // next.
        Player.GetComponent<PlayerHealth>().Damage(100, DamageType.Enemy);
        Do("button GameOverMainMenu");
        Frames(10);

        Newtonsoft.Json.Linq.JToken scores = Json("highscores.json")["HighScores"];
        Assert.Equal(5f, (float)scores["Upgrades Earned"]);
        Assert.Equal(2f, (float)scores["Enemies Killed"]);
        // The run's scores are cleared once they are merged.
        Assert.Empty(HighscoreTracker.CurrentHighscores);
    }

    [Fact]
    public void Player_XpIsCappedAndCapsFollowTheLevelFormula()
    {
        StartRun();
        List<float> gained = new List<float>();
        PlayerCharacter.GainedXp += (_, xp) => gained.Add(xp);
        // A negative gain and one far beyond the cap: the test pins what GainedXp reports for
        // each, and that 500 XP raises the level by one only, to 2, with a cap of 70.
        Player.AddXp(-30);
        Player.AddXp(500);

        Assert.Equal(new[] { 30f, 0f }, gained);
        Assert.Equal(2, Player.Level);
        Assert.Equal(70f, Player.XpCap);
        // Each full cap raises one level, so ten gains from level 2 reach level 12, whose cap the
        // test expects to be 1150, and the level is recorded as a highscore.
        while (Player.Level < 12)
        {
            Player.AddXp(Player.XpCap);
        }

        Assert.Equal(1150f, Player.XpCap, 1);
        Assert.Equal(12f, HighscoreTracker.CurrentHighscores["Player Level"]);
    }

    [Fact]
    public void Upgrades_OfferedByLevelAndPrerequisiteOnceEachQueuedAndReplacingTheirPrerequisite()
    {
        Start();
        // Only these four upgrades stay, and Magnet needs level 3.
        KeepOnlyUpgrades("Fire Burst", "Dash", "Long Dash", "Magnet");
        Setup.AllUpgrades.Upgrades.Single(u => u.UpgradeName == "Magnet").SetMinLevel(3);
        Play();
        // 100 XP reaches level 2 and a full cap reaches level 3, so two level-ups are queued
        // before the first menu shows.
        Player.AddXp(100);
        Player.AddXp(Player.XpCap);

        // The first menu offers Dash alone: neither Long Dash, which needs Dash, nor Magnet nor
        // Fire Burst is offered.
        Assert.Equal(new[] { "Dash" }, Offered());
        Choose("Dash");
        // The second queued level-up opens straight after the first choice, so the state stays
        // Upgrade.
        Assert.Equal(GameState.Upgrade, GameManager.CurrentGameState);
        Assert.Equal(new[] { "Long Dash", "Magnet" }, Offered().OrderBy(name => name));
        Choose("Long Dash");

        // Long Dash replaces its prerequisite Dash, leaving FireBurst and LongDash as the active
        // abilities.
        Assert.Equal(new[] { "FireBurst", "LongDash" }, PlayerInventoryManager.GetAbilityCollection().ActiveAbilities.Select(a => a.name));
        // The second ability slot's key label shows its number and its key.
        Assert.Equal("2 / E", Find("HUD/ActiveAbilities").transform.GetChild(1).Find("Key").GetComponent<TMPro.TMP_Text>().text);
        Player.AddXp(Player.XpCap);
        // Taken upgrades are not offered again, so only Magnet is left.
        Assert.Equal(new[] { "Magnet" }, Offered());
        Choose("Magnet");
        // With every kept upgrade taken, a level-up no longer opens the menu and play goes on.
        Player.AddXp(Player.XpCap);
        Assert.Equal(GameState.Gameplay, GameManager.CurrentGameState);
    }

    [Fact]
    public void StatUpgrades_ReplacingAPrerequisiteTakesBackItsMultiplier()
    {
        Start();
        KeepOnlyUpgrades("Swift Feet");
        StatUpgradeSO swift = (StatUpgradeSO)Setup.AllUpgrades.Upgrades.Single();
        // Swift Feet is made non-recurring and copied into Swifter Feet, which needs it, replaces
        // it and sets its single modifier to 0.5.
        swift.SetRecurring(false);
        StatUpgradeSO swifter = Object.Instantiate(swift);
        swifter.SetName("Swifter Feet");
        swifter.GetRawStatModifiers()[swifter.GetRawStatModifiers().Keys.Single()] = 0.5f;
        swifter.SetPrerequisite(swift);
        swifter.SetReplacePrerequisite(true);
        Setup.AllUpgrades.AddUpgrade(swifter);
        Play();

        Player.AddXp(100);
        Choose("Swift Feet");
        // Swift Feet alone gives 1.25; after the replacement the multiplier is 1.5, that is 1 +
        // 0.5 rather than 1 + 0.25 + 0.5, so the prerequisite's share is taken back.
        Assert.Equal(1.25f, PlayerStatUpgrades.GetStatMultiplier("Speed"));
        Player.AddXp(Player.XpCap);
        Choose("Swifter Feet");
        Assert.Equal(1.5f, PlayerStatUpgrades.GetStatMultiplier("Speed"));
        // Seventy frames let the level-up menu finish before D is held for 20 frames, after which
        // the test expects x 2.5 from the multiplied speed.
        Frames(70);
        Do("hold D");
        Frames(20);
        Assert.Equal(2.5f, Player.transform.position.x, 2);
    }

    [Fact]
    public void StatusEffects_DamageEachIntervalRefreshOnReapplyAndEndInThePool()
    {
        StartRun();
        EnemyCharacter hopper = Spawn<EnemyCharacter>("Enemies", "Hopper", new Vector2(0, 8));
        Frames(1);
        EnemyStatusEffects effects = hopper.GetComponent<EnemyStatusEffects>();
        EnemyHealth health = hopper.GetComponent<EnemyHealth>();
        // The effect is ticked directly, so the damage depends only on the tick count and not on
        // frame time.
        StatusEffect poison = new PoisonStatusEffect(effects, 6, 2, 1f);
        effects.AddStatusEffect(poison);
        Tick(poison, 4);
        Assert.Equal(38f, health.CurrentHealth);

        // A second poison refreshes the running one instead of stacking: one particle effect
        // remains, and after ten more ticks of the first the effect has ended and removed its
        // particles.
        effects.AddStatusEffect(new PoisonStatusEffect(effects, 6, 2, 1f));
        Assert.Single(hopper.GetComponentsInChildren<ParticleController>());
        Tick(poison, 10);
        Assert.Equal(35f, health.CurrentHealth);
        Assert.Empty(hopper.GetComponentsInChildren<ParticleController>());

        StatusEffect fire = new FireStatusEffect(effects, 30, 1, 1f);
        effects.AddStatusEffect(fire);
        // Returning the enemy to the pool stops the fire effect: later ticks deal no damage and no
        // particle object remains, active or not.
        hopper.ReturnToPool();
        Tick(fire, 5);
        Assert.Equal(35f, health.CurrentHealth);
        Assert.Empty(hopper.GetComponentsInChildren<ParticleController>(true));
    }

    [Fact]
    public void Health_DiesOnceAndIsFullAgainOnRespawn()
    {
        StartRun();
        EnemyCharacter grunt = Spawn<EnemyCharacter>("Enemies", "Grunt", new Vector2(0, 8));
        EnemyHealth health = grunt.GetComponent<EnemyHealth>();
        int deaths = 0;
        health.OnDeath.AddListener(_ => deaths++);
        health.Damage(25, DamageType.PlayerAttack);
        // Healing stops at the grunt's maximum, 30, which is also the health it respawns with.
        health.Heal(100);
        Assert.Equal(30f, health.CurrentHealth);

        // Overkill, a second hit, an explicit Die and a heal after death still give one death,
        // zero health, one recorded kill and a deactivated object.
        health.Damage(40, DamageType.PlayerAttack);
        health.Damage(40, DamageType.PlayerAttack);
        health.Die();
        health.Heal(10);
        Assert.Equal(1, deaths);
        Assert.Equal(0f, health.CurrentHealth);
        Assert.Equal(1f, HighscoreTracker.CurrentHighscores["Enemies Killed"]);
        Assert.False(grunt.gameObject.activeSelf);

        // Respawning through the pool makes the grunt alive again at full health.
        ObjectPoolUtilities.RespawnPoolable(grunt, new Vector2(0, 8), Quaternion.identity);
        Assert.True(health.IsAlive);
        Assert.Equal(30f, health.CurrentHealth);
        health.Damage(30, DamageType.PlayerAttack);
        Assert.Equal(1, deaths);
    }

    [Fact]
    public void Pools_RefuseWhenUsedUpAndDropsRecycleTheOldestItem()
    {
        StartRun();
        // The Villager pool allows one live instance, so a second spawn is refused.
        Spawn<EnemyCharacter>("Enemies", "Villager", new Vector2(0, 30));
        Assert.False(ObjectPoolUtilities.TrySpawnPoolable(Prefab("Enemies", "Villager"), out EnemyCharacter _, Vector3.zero));

        EnemyCharacter grunt = Spawn<EnemyCharacter>("Enemies", "Grunt", new Vector2(0, 30));
        // Thirty-one deaths at x from -15 to 15 each drop an XP item; with 30 items shown, the
        // oldest, at -15, has been recycled for the newest, at 15.
        for (int i = 0; i <= 30; i++)
        {
            grunt.transform.position = new Vector3(i - 15, 30);
            EnemyManager.HandleEnemyDeath(grunt);
        }

        float[] xs = Shown<XPItem>().Select(orb => orb.transform.position.x).ToArray();
        Assert.Equal(30, xs.Length);
        Assert.DoesNotContain(-15f, xs);
        Assert.Contains(15f, xs);
    }

    [Fact]
    public void Spawner_BuffersABlockedSpawnAndRetriesItElsewhere()
    {
        StartRun();
        EnemySpawner spawner = Object.FindAnyObjectByType<EnemySpawner>();
        // The immediate spawn returns null; the spawner keeps it and within 90 frames places the
        // swayer 14 to 25 units from the origin, after which it closes in.
        Assert.Null(spawner.SpawnEnemy(Prefab("Enemies", "Swayer"), 0f));

        Until(() => Shown<SwayEnemyMovement>().Length == 1, 90);
        Transform swayer = Shown<SwayEnemyMovement>()[0].transform;
        float distance = swayer.position.magnitude;
        Assert.InRange(distance, 14f, 25f);
        Frames(30);
        Assert.True(swayer.position.magnitude < distance - 1f);
    }

    [Theory]
    [InlineData("Hopper")]
    [InlineData("Swayer")]
    public void EnemyMovements_CloseInFromEitherSide(string enemy)
    {
        StartRun();
        EnemySpawner spawner = Object.FindAnyObjectByType<EnemySpawner>();
        // One enemy on each side of the origin at distance 20; after 240 frames each must be more
        // than a unit closer.
        Transform[] enemies = { spawner.SpawnEnemy(Prefab("Enemies", enemy), new Vector2(-20, 0), true).transform, spawner.SpawnEnemy(Prefab("Enemies", enemy), new Vector2(20, 0), true).transform };
        float[] distances = enemies.Select(e => e.position.magnitude).ToArray();

        Frames(240);
        Assert.All(Enumerable.Range(0, 2), i => Assert.True(enemies[i].position.magnitude < distances[i] - 1f, enemies[i].position + " moved away"));
    }

    /// <summary>
    /// Calls Tick directly so a test controls exactly how many intervals pass.
    /// </summary>
    private static void Tick(StatusEffect effect, int ticks)
    {
        for (int i = 0; i < ticks; i++)
        {
            effect.Tick();
        }
    }

    /// <summary>
    /// Removes every other upgrade from the setup's collection.
    /// </summary>
    private void KeepOnlyUpgrades(params string[] names)
    {
        foreach (UpgradeSO upgrade in Setup.AllUpgrades.Upgrades.Where(u => !names.Contains(u.UpgradeName)))
        {
            Setup.AllUpgrades.RemoveUpgrade(upgrade);
        }
    }

    /// <summary>Waits for the level-up menu's slide and pause, then picks and confirms.</summary>
    private void Choose(string upgradeName)
    {
        Frames(70);
        Do("button " + upgradeName, "button Confirm");
        // One frame lets the confirm take effect before the caller checks the state.
        Frames(1);
    }
}
