/*
 * Plays the example's run scene through the GameTest helpers and checks what the player sees and
 * what the game state holds. Most tests begin with StartRun. They then send input through Do,
 * advance time with Frames or with Until bounded by a frame count, and read results through Find,
 * Shown, Spawn and the Setup assets. Several tests stage the world directly by spawning enemies or
 * items at set points, changing private serialized data or moving objects, so that each outcome
 * hangs on one cause. Game state, the HUD and the highscore and settings files are all read back
 * after the input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZenleVia;

/// <summary>The run, played through the example's run scene.</summary>
public class RunTests : GameTest
{
    // "mouse 1200 540" points at world (4.44, 0): the camera sits at the origin, orthographic size 10.
    private static readonly Vector2 Cursor = new Vector2(240f * 20f / 1080f, 0f);

    /// <summary>
    /// Runs once without and once with the cursed flag. Thirty frames of holding D are expected to
    /// carry the player to x 2.5, and the camera must sit exactly on the player pulled back 10 on
    /// z.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void MoveActionMovesThePlayerAndFlipsSprites(bool cursed)
    {
        StartRun(cursed);
        Do("hold D");
        Frames(30);
        Do("release D");

        Assert.Equal(2.5f, Player.transform.position.x, 2);
        Assert.Equal(Player.transform.position + new Vector3(0f, 0f, -10f), Camera.main.transform.position);
        Do("hold A");
        Frames(2);
        Assert.True(Find("Player/Sprite").GetComponent<SpriteRenderer>().flipX);
        // The position file in Folder is expected only in the cursed run.
        Assert.Equal(cursed, File.Exists(Path.Combine(Folder, "playerpos.HEJSAN")));
    }

    [Fact]
    public void WavesSpawnAroundThePlayerChaseAndDespawnFar()
    {
        StartRun();
        Dictionary<EnemyCharacter, float> spawned = new Dictionary<EnemyCharacter, float>();
        // Records each spawned enemy's distance from the world origin at spawn time; keyed
        // assignment means a repeated spawn of the same enemy overwrites its entry instead of
        // throwing.
        EnemySpawner.EnemySpawned += enemy => spawned[enemy] = enemy.transform.position.magnitude;
        Frames(250);
        // Allows 250 frames plus up to 60 more for the first wave to appear.
        Until(() => spawned.Count > 0, 60);
        EngineHost.RealTime = true;
        Frames(10);
        EngineHost.RealTime = false;
        // Equal counts mean every recorded spawn is visible and no unrecorded enemy is.
        Assert.Equal(spawned.Count, Shown<EnemyCharacter>().Length);
        Assert.All(spawned.Values, d => Assert.InRange(d, 15f, 25f));

        Frames(60);
        // After 60 more frames each enemy must be over one unit closer to the origin than where it
        // spawned, which shows it is chasing.
        Assert.All(spawned, e => Assert.True(e.Key.transform.position.magnitude < e.Value - 1f));
        EnemyCharacter far = spawned.Keys.First();
        // A jump to 100 units away must deactivate the enemy on the very next frame.
        far.transform.position = new Vector3(100, 0);
        Frames(1);
        Assert.False(far.gameObject.activeSelf);
    }

    [Fact]
    public void LeftClickOpensTheWeaponTriggerAndHurtsEnemiesInIt()
    {
        StartRun();
        // The grunt stands 1.2 units right of the player, inside the weapon's reach.
        EnemyHealth grunt = Spawn<EnemyCharacter>("Enemies", "Grunt", new Vector2(1.2f, 0)).GetComponent<EnemyHealth>();
        Collider2D trigger = Find("Player/Weapon").GetComponent<Collider2D>();

        // The trigger is checked before any frame passes, so the click must enable it
        // synchronously; three frames later the grunt is down to 15 health.
        Do("click");
        Assert.True(trigger.enabled);
        Frames(3);
        Assert.Equal(15f, grunt.CurrentHealth);
        // Waits for the trigger to close before aiming, so the swing is over when the facing is
        // read.
        Until(() => !trigger.enabled, 60);
        Do("mouse 1200 540");
        Frames(1);
        // Screen point 1200, 540 lies right of centre, so the player's forward must turn to +x.
        Assert.Equal(1f, Player.transform.forward.x, 2);
    }

    [Fact]
    public void AbilityKeyHoldsIndicatorAndReleaseUsesAbilityIfPaid()
    {
        StartRun();
        GameObject slots = Find("HUD/ActiveAbilities");
        slots.SetActive(false);
        slots.SetActive(true);
        // The hopper stands one unit right of the aimed point, so it falls inside the ability
        // area.
        EnemyHealth hopper = Spawn<EnemyCharacter>("Enemies", "Hopper", Cursor + Vector2.right).GetComponent<EnemyHealth>();
        ActiveAbilitySO burst = PlayerInventoryManager.GetAbilityCollection().ActiveAbilities[0];
        Do("mouse 1200 540", "hold Alpha1");
        Frames(1);
        GameObject indicator = Find("AreaIndicator(Clone)");
        Assert.True(indicator.activeSelf);
        // While the key is held, the indicator tracks the cursor's world x.
        Assert.Equal(Cursor.x, indicator.transform.position.x, 2);

        Do("release Alpha1");
        Frames(2);
        Assert.False(indicator.activeSelf);
        // Releasing the key spends mana down to 80, hurts the hopper to 20 and starts the
        // cooldown, whose slot overlay is nearly full straight after use.
        Assert.Equal(80f, Setup.Mana.CurrentValue);
        Assert.Equal(20f, hopper.CurrentHealth, 1);
        Assert.True(burst.Cooldown);
        Assert.True(Find("HUD/ActiveAbilities/ActiveAbilitySlot(Clone)/Cooldown").GetComponent<Image>().fillAmount > 0.9f);

        // A press during cooldown must spend nothing; no frame is advanced, so mana has had no
        // chance to regenerate either.
        Do("press Alpha1");
        Assert.Equal(80f, Setup.Mana.CurrentValue);
        // 120 frames are enough for the cooldown to clear.
        Frames(120);
        Assert.False(burst.Cooldown);
        Setup.Mana.SetResources(10);
        // With only 10 mana the press is refused: mana stays 10 and no cooldown starts.
        Do("press Alpha1");
        Assert.Equal(10f, Setup.Mana.CurrentValue);
        Assert.False(burst.Cooldown);
    }

    [Fact]
    public void OrbitersHurtWhatTheyTouchAndTheMagnetPullsItems()
    {
        StartRun();
        // Both abilities are added as passives, so the HUD's passive list must end with two
        // entries.
        PlayerInventoryManager.Instance.AddAbility(Ability("Orbiters"));
        PlayerInventoryManager.Instance.AddAbility(Ability("Magnet"));
        EnemyHealth hopper = Spawn<EnemyCharacter>("Enemies", "Hopper", new Vector2(0, 2.5f)).GetComponent<EnemyHealth>();
        // The orb lies 3 units left of the player, so only the magnet can bring it in while the
        // orbiters hit the hopper 2.5 units above.
        Spawn<XPItem>("Items", "XP", new Vector2(-3, 0)).SetupItem(10);

        Until(() => hopper.CurrentHealth <= 25f && Player.CurrentXp == 10f, 150);
        Assert.Equal(2, Find("HUD/PassiveAbilities").transform.childCount);

        // Replacing Magnet with null removes it; an orb dropped 3 units away must then stay
        // exactly where it fell for 10 frames.
        PlayerInventoryManager.GetAbilityCollection().ReplaceAbility<PassiveAbilitySO>(Ability("Magnet"), null);
        XPItem orb = Spawn<XPItem>("Items", "XP", Player.transform.position + new Vector3(-3, 0));
        Vector3 dropped = orb.transform.position;
        Frames(10);
        Assert.Equal(dropped, orb.transform.position);
    }

    [Fact]
    public void FireDamagesPerIntervalForItsDurationWithParticles()
    {
        StartRun();
        // The hopper stands two units right of the aimed point; the press lands the initial hit at
        // once, leaving 30 health.
        EnemyHealth hopper = Spawn<EnemyCharacter>("Enemies", "Hopper", Cursor + 2 * Vector2.right).GetComponent<EnemyHealth>();
        Do("mouse 1200 540", "press Alpha1");
        Assert.Equal(30f, hopper.CurrentHealth, 1);
        ParticleController fire = hopper.GetComponentInChildren<ParticleController>();
        Assert.StartsWith("FireParticles", fire.name);

        // Fire takes 4 more health by frame 32 and 24 in all by frame 202, leaving 6.
        Frames(32);
        Assert.Equal(26f, hopper.CurrentHealth, 1);
        Frames(170);
        Assert.Equal(6f, hopper.CurrentHealth, 1);
        Assert.False(fire.gameObject.activeSelf);
        // Once the burn ends, the particle object is deactivated and put back under its pool's
        // transform.
        Assert.Equal(fire.PoolTransform, fire.transform.parent);
    }

    [Fact]
    public void DeadEnemyDropsXpFromThePoolAndCounts()
    {
        StartRun();
        // A grunt placed on the aimed point dies from one burst, drops its XP orb at its own
        // position and counts as one kill.
        EnemyCharacter grunt = Spawn<EnemyCharacter>("Enemies", "Grunt", Cursor);
        Do("mouse 1200 540", "press Alpha1");

        Assert.False(grunt.gameObject.activeSelf);
        XPItem orb = Shown<XPItem>().Single();
        Assert.Equal((Vector3)Cursor, orb.transform.position);
        Assert.Equal(1f, HighscoreTracker.CurrentHighscores["Enemies Killed"]);
    }

    [Fact]
    public void PickUpsFillXpBarLevelUpAndRefillResources()
    {
        StartRun();
        // The player passes the XP orb at x 2 while walking right and the mana item at x -2 while
        // walking back.
        Spawn<XPItem>("Items", "XP", new Vector2(2, 0)).SetupItem(60);
        Spawn<ResourceItem>("Items", "Mana", new Vector2(-2, 0)).SetupItem(15);
        Setup.Mana.SetResources(50);

        Do("hold D");
        Frames(30);
        Do("release D");
        Assert.Equal(60f, Player.CurrentXp);
        Do("hold A");
        Frames(60);
        Do("release A");
        // Mana starts at 50 and the item adds 15, so the range allows up to 4 more from
        // regeneration during the walk.
        Assert.InRange(Setup.Mana.CurrentValue, 65f, 69f);
        Assert.Empty(Shown<ZenleVia.Item>());
        Frames(60);
        Assert.Equal("Level: 1 | XP: 60 / 100", Text("HUD/XPBar/Text"));
        // 60 of the 100 XP cap gives a fill of 0.6.
        Assert.Equal(0.6f, Find("HUD/XPBar/Fill").GetComponent<Image>().fillAmount, 2);

        // 40 more XP reaches the cap of 100 and so raises the level to 2.
        Spawn<XPItem>("Items", "XP", Player.transform.position).SetupItem(40);
        Frames(2);
        Assert.Equal(2, Player.Level);
    }

    [Fact]
    public void LevelUpOffersThreeUpgradesAndAppliesTheConfirmedOne()
    {
        StartRun();
        new GameObject("PlayerInventoryManager", typeof(PlayerInventoryManager));
        Frames(1);
        // 100 XP is the level-one cap, so a single level-up must enter the Upgrade state.
        Player.AddXp(100);
        Frames(1);

        Assert.Equal(GameState.Upgrade, GameManager.CurrentGameState);
        string[] offered = Offered();
        Assert.Equal(3, offered.Length);
        Assert.DoesNotContain("Fire Burst", offered);
        Assert.DoesNotContain("Long Dash", offered);
        // Confirm stays disabled until an upgrade is chosen.
        Assert.False(Find("HUD/UpgradeMenu/Panel/Confirm").GetComponent<Button>().interactable);

        Do("button " + offered[0], "button Confirm");
        Assert.Equal(GameState.Gameplay, GameManager.CurrentGameState);
        UpgradeSO chosen = Setup.AllUpgrades.Upgrades.First(u => u.UpgradeName == offered[0]);
        AbilityCollection owned = PlayerInventoryManager.GetAbilityCollection();
        // An ability upgrade must now be owned as active or passive; a stat upgrade must have
        // moved its single stat's multiplier off 1.
        Assert.True(chosen is AbilityUpgradeSO ability
            ? owned.ActiveAbilities.Concat<AbilitySO>(owned.PassiveAbilities).Contains(ability.Ability)
            : PlayerStatUpgrades.GetStatMultiplier(((StatUpgradeSO)chosen).StatModifiers.Keys.Single()) != 1f);

        // A minimum level of 99 leaves no upgrade eligible, so the next level-up is expected to
        // stay in Gameplay.
        foreach (UpgradeSO upgrade in Setup.AllUpgrades.Upgrades)
        {
            upgrade.SetMinLevel(99);
        }

        Player.AddXp(Player.XpCap);
        Frames(1);
        Assert.Equal(GameState.Gameplay, GameManager.CurrentGameState);
    }

    [Theory]
    [InlineData(true, "Mana: 82%")]
    [InlineData(false, "Mana: 82 / 100")]
    public void ResourcesRegenerateAndBarsShowValueOrPercentage(bool percentages, string shown)
    {
        Start();
        // The percentage setting is toggled from the menu before Play, so the run starts with it
        // already set.
        Do("button Settings", "toggle ResourcePercentages " + (percentages ? "on" : "off"));
        Play();
        GameObject bars = Find("HUD/Resources");
        bars.SetActive(false);
        bars.SetActive(true);
        Do("mouse 1200 540", "press Alpha1");
        Assert.Equal(80f, Setup.Mana.CurrentValue);

        // Waits up to 70 frames for the first regeneration after the burst, which lifts mana from
        // 80 to exactly 82.
        Until(() => Setup.Mana.CurrentValue > 80f, 70);
        Assert.Equal(82f, Setup.Mana.CurrentValue);
        Frames(70);
        // The text is read from the second resource bar after a further 70 frames; the expected
        // string differs only by the display setting.
        Assert.Equal(shown, Find("HUD/Resources").transform.GetChild(1).Find("Text").GetComponent<TMPro.TMP_Text>().text);
    }

    [Fact]
    public void EscapePausesAndResumesAndPauseMenuLeadsBack()
    {
        StartRun();
        // Escape pauses at once; 70 frames later time is still frozen and the panel still open.
        Do("press Escape");
        Assert.Equal(GameState.Paused, GameManager.CurrentGameState);
        Assert.True(Find("HUD/PauseMenu/Panel").activeSelf);
        Frames(70);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Find("HUD/PauseMenu/Panel").activeSelf);

        Do("press Escape");
        Frames(70);
        Assert.Equal(GameState.Gameplay, GameManager.CurrentGameState);
        Assert.Equal(1f, Time.timeScale);
        // The Resume button must leave the run in Gameplay just as a second Escape does.
        Do("press Escape", "button Resume");
        Assert.Equal(GameState.Gameplay, GameManager.CurrentGameState);

        QuitRun();
        Assert.Equal(GameState.MainMenu, GameManager.CurrentGameState);
        Assert.True(Find("MainMenu/Play").activeInHierarchy);
    }

    [Fact]
    public void EnemiesHurtThePlayerUntilTheGameOverMenuFadesIn()
    {
        StartRun();
        // Quitting and replaying first makes the rest of the test run in a second run of the same
        // session.
        QuitRun();
        Frames(2);
        Play();
        Frames(70);
        int gameOvers = 0;
        // Subscribed after the replay, so exactly one game over from this run is expected.
        GameManager.Instance.OnGameOver += () => gameOvers++;
        // Each pass spawns a grunt 0.9 units from the player, gives it 3 frames to hit and returns
        // it to its pool; the first hit must leave 90 health, and 12 passes are the limit.
        for (int hits = 0; GameManager.CurrentGameState != GameState.GameOver; hits++)
        {
            Assert.True(hits < 12, "the player does not die");
            EnemyCharacter grunt = Spawn<EnemyCharacter>("Enemies", "Grunt", Player.transform.position + new Vector3(0.9f, 0));
            Frames(3);
            Assert.True(hits > 0 || Setup.Health.CurrentValue == 90f);
            grunt.ReturnToPool();
        }

        Assert.False(Player.GetComponent<PlayerHealth>().IsAlive);
        Assert.Equal(1, gameOvers);
        CanvasGroup fade = Find("HUD/GameOverMenu/Panel").GetComponent<CanvasGroup>();
        Until(() => fade.alpha == 1f, 120);
        Do("button GameOverMainMenu");
        Until(() => SceneManager.GetActiveScene().buildIndex == 0, 30);
        // The highscores file written on leaving must record one upgrade earned.
        Assert.Equal(1f, (float)Json("highscores.json")["HighScores"]["Upgrades Earned"]);
    }

    [Fact]
    public void BossComesWithDefendersAndIsRescuedWhenTheyDie()
    {
        StartRun();
        // The wave list is a private array, so it is read by reflection; boss waves get weight 100
        // and all others 0, so only boss waves can spawn.
        FieldInfo wavesField = typeof(EnemyConfigurationsSO).GetField("enemyConfigurations", BindingFlags.NonPublic | BindingFlags.Instance);
        object[] waves = ((Array)wavesField.GetValue(Setup.EnemyConfigurations)).Cast<object>().ToArray();
        foreach (object wave in waves)
        {
            SerializedData.Set(wave, "spawnWeight", ((EnemyConfiguration)wave).IsBoss ? 100 : 0);
        }

        // Writes the changed array back so the spawner sees the new weights.
        SerializedData.Set(Setup.EnemyConfigurations, "enemyConfigurations", waves);
        Frames(290);
        // Waits until three enemies with EnemyMovement are shown, the boss's defenders in this
        // setup.
        Until(() => Shown<EnemyMovement>().Length == 3, 120);
        System.Threading.Thread.Sleep(30);
        Frames(1);
        VillagerCharacter villager = Shown<VillagerCharacter>().Single();
        Transform marker = Find("HUD/Alerts").transform.GetChild(0);

        // With the villager far off screen, its alert marker is expected pinned at screen point
        // 1820, 980.
        villager.transform.position = new Vector3(100, 50);
        Frames(2);
        Vector3 onScreen = Camera.main.WorldToScreenPoint(marker.position);
        Assert.Equal(1820f, onScreen.x, 1);
        Assert.Equal(980f, onScreen.y, 1);

        // Killing every defender must mark the villager rescued at once and clear its alert; 610
        // frames later the villager is gone.
        foreach (EnemyHealth defender in Shown<EnemyMovement>().Select(m => m.GetComponent<EnemyHealth>()))
        {
            defender.Damage(100, DamageType.PlayerAttack);
        }

        Frames(1);
        Assert.True(villager.GetComponentInChildren<Animator>().GetBool("Rescued"));
        Assert.Equal(0, Find("HUD/Alerts").transform.childCount);
        Frames(610);
        Assert.False(villager.gameObject.activeSelf);
    }

    [Fact]
    public void SoundsPlayByNameAtAPositionAndStopOnSceneChange()
    {
        StartRun();
        // Console output is captured to check the sound log lines, and restored in finally so a
        // failed assertion does not leave it redirected.
        StringWriter printed = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(printed);
        try
        {
            // Playing the PlayerDamaged pack is expected to log PlayerHurt and to create a
            // temporary object at the given point, which is destroyed within 60 frames.
            AudioManager.Instance.SoundPackPlayAnyAtPosition("PlayerDamaged", new Vector3(3, 4));
            Frames(1);
            GameObject temp = Find("AudioManager (temp)");
            Assert.Equal(new Vector3(3, 4), temp.transform.position);
            Until(() => temp == null, 60);

            AudioManager.Instance.Play("PlayerLevelUp");
            AudioSource levelUp = AudioManager.Instance.GetComponents<AudioSource>().First(s => s.clip?.name == "PlayerLevelUp");
            Assert.True(levelUp.isPlaying);
            // Leaving the run must stop a sound that is still playing.
            QuitRun();
            Assert.False(levelUp.isPlaying);
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Contains("[sound] PlayerHurt", printed.ToString());
        Assert.Contains("[sound] PlayerLevelUp", printed.ToString());
    }
}
