/*
 * Builds in memory every asset and prefab the game's scripts read, plus the object trees of both
 * scenes, setting private serialized fields by name through SerializedData. The constructor
 * creates the input actions, resources, abilities, upgrades, enemy waves and pool settings once.
 * Register hands BuildMainMenu and BuildRun to EngineHost as the builders for scenes 0 and 1, and
 * both builders wire their new scene objects to those shared assets. The cursed flag changes only
 * which movement component the player gets.
 */
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using AYellowpaper.SerializedCollections;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using ZenleVia;
using ZenleVia.ObjectPools;

/// <summary>
/// The host's part of the engine: the game's assets and prefabs (plain values, blank art) and the two scenes,
/// built from the game's own classes as the scene files would hold them.
/// </summary>
public class GameSetup
{
    /// <summary>
    /// Set once at construction; BuildRun reads it to choose between CursedPlayerMovement and
    /// PlayerMovement.
    /// </summary>
    private readonly bool cursed;
    /// <summary>
    /// One sprite shared by every icon field.
    /// </summary>
    private readonly Sprite blank = new Sprite { name = "Blank" };
    /// <summary>
    /// The same mixer instance is given to GameManager and to AudioManager.
    /// </summary>
    private readonly AudioMixer mixer = ScriptableObject.CreateInstance<AudioMixer>();
    private readonly TipsSO tips;
    /// <summary>
    /// Built in the constructor but used by the scene builders, which run later, so they are kept
    /// as fields.
    /// </summary>
    private readonly GameObject highscorePanel;
    private readonly GameObject upgradeEntry;
    private readonly GameObject xpOrb;
    private readonly GameObject manaOrb;
    private readonly GameObject fireParticles;
    private readonly GameObject poisonParticles;

    public GameSetup(bool cursed)
    {
        this.cursed = cursed;
        // CommandHost.SetKey looks these actions up by name, so "Move" and "Ability1" to
        // "Ability5" in this asset must keep matching it.
        Actions = ScriptableObject.CreateInstance<InputActionAsset>();
        InputActionMap playerMap = Actions.AddActionMap("Player");
        playerMap.AddAction("Move");
        // Creates one button action per row of CommandHost's ability key table: Ability1 through
        // Ability5.
        for (int i = 1; i <= 5; i++)
        {
            playerMap.AddAction("Ability" + i, InputActionType.Button);
        }

        Actions.AddActionMap("UI").AddAction("Navigate");

        // Field values after the asset name are alternating field-name and value pairs, which
        // Asset passes to SerializedData.Set.
        tips = Asset<TipsSO>("Tips", "gameTips", new[] { "Orbiters poison what they touch.", "Mana orbs refill mana.", "Free the villager by beating its guards." });
        Health = Asset<ResourceSO>("Health", "name", "Health", "color", new Color(0.8f, 0.1f, 0.1f), "icon", blank, "maxValue", 100f);
        Mana = Asset<ResourceSO>("Mana", "name", "Mana", "color", Color.blue, "icon", blank, "maxValue", 100f);
        // The collection holds the same Health and Mana instances that the items, abilities and
        // player components receive, so all of them refer to one object per resource.
        Resources = Asset<ResourceCollectionSO>("PlayerResources", "resources", new[] { Health, Mana });

        // These have no parent. They are only passed to the list menus as prefab fields.
        highscorePanel = Ui.Node("Highscore", null);
        Ui.Text("Title", highscorePanel.transform);
        Ui.Text("Score", highscorePanel.transform);
        upgradeEntry = Ui.UpgradeEntry();

        xpOrb = Item<XPItem>("XPOrb");
        manaOrb = Item<ResourceItem>("ManaOrb", "resource", Mana);
        fireParticles = Particles("FireParticles");
        poisonParticles = Particles("PoisonParticles");
        // Local rather than a field, because only the burst ability and its pool refer to it.
        GameObject burstParticles = Particles("BurstParticles");

        // Status effect settings count in ticks. Fire's duration spans 90 / 15 = 6 intervals of 4
        // damage each, and poison's spans 150 / 30 = 5 intervals of 3.
        object fire = SerializedData.Create(typeof(DamageStatusEffectSettings), "statusEffect", new FireStatusEffect(), "durationTicks", 90, "effectIntervalTicks", 15, "damagePerInterval", 4f);
        object poison = SerializedData.Create(typeof(DamageStatusEffectSettings), "statusEffect", new PoisonStatusEffect(), "durationTicks", 150, "effectIntervalTicks", 30, "damagePerInterval", 3f);
        AbilitySO burst = Asset<AreaOfEffectActiveAbilitySO>("FireBurst", "icon", blank, "resource", Mana, "resourceCost", 20f, "cooldownTicks", 60, "particlePrefab", burstParticles,
            "baseDamage", 30f, "minDamage", 5f, "applyStatusEffect", true, "statusEffectSettings", fire, "areaIndicatorPrefab", EngineHost.NewPrefab("AreaIndicator", typeof(SpriteRenderer)));
        // Both dash abilities share this indicator prefab.
        GameObject dashIndicator = EngineHost.NewPrefab("DashIndicator", typeof(SpriteRenderer));
        AbilitySO dash = Asset<DashActiveAbilitySO>("Dash", "icon", blank, "resource", Mana, "resourceCost", 15f, "cooldownTicks", 45, "baseDamage", 25f, "dashRange", 6f, "directionIndicatorPrefab", dashIndicator);
        AbilitySO longDash = Asset<DashActiveAbilitySO>("LongDash", "icon", blank, "resource", Mana, "resourceCost", 15f, "cooldownTicks", 45, "baseDamage", 35f, "dashRange", 10f, "directionIndicatorPrefab", dashIndicator);
        AbilitySO wave = Asset<ProjectileWaveActiveAbility>("ProjectileWave", "icon", blank, "resource", Mana, "resourceCost", 10f, "cooldownTicks", 30, "projectileAmount", 8);
        // The orbiter's collider is a trigger, and its broadcaster component is in place for
        // trigger contacts.
        GameObject orbiter = EngineHost.NewPrefab("Orbiter", typeof(LineRenderer), typeof(CircleCollider2D), typeof(OnTriggerEnterEventBroadcaster));
        orbiter.GetComponent<CircleCollider2D>().isTrigger = true;
        AbilitySO orbit = Asset<ObjectOrbitPassiveAbilitySO>("Orbiters", "icon", blank, "resource", Mana, "prefab", orbiter, "orbitRadius", 2.5f, "orbitSpeed", 3f, "baseDamage", 15f,
            "applyStatusEffect", true, "statusEffectSettings", poison);
        AbilitySO magnet = Asset<ItemMagnetPassiveAbilitySO>("Magnet", "icon", blank, "resource", Mana, "magnetRadius", 4f, "magnetSpeed", 6f);

        // The bracketed tokens such as [ATK] are stored in the descriptions as literal text.
        AbilityUpgradeSO burstUpgrade = AbilityUpgrade("Fire Burst", burst, "Fire at the cursor. [ATK], [KNB]. [STA]");
        AbilityUpgradeSO dashUpgrade = AbilityUpgrade("Dash", dash, "Dash toward the cursor. [ATK]");
        // Long Dash names Dash as its prerequisite, sets replacePrerequisite and a minimum level
        // of 2. Here these are only field values.
        AbilityUpgradeSO longDashUpgrade = AbilityUpgrade("Long Dash", longDash, "A longer dash. [ATK]", "prerequisite", dashUpgrade, "replacePrerequisite", true, "minLevel", 2);
        AbilityUpgradeSO waveUpgrade = AbilityUpgrade("Projectile Wave", wave, "A ring of projectiles. [ATK]");
        AbilityUpgradeSO orbitUpgrade = AbilityUpgrade("Orbiters", orbit, "Two orbs circle you. [ATK]. [STA]");
        AbilityUpgradeSO magnetUpgrade = AbilityUpgrade("Magnet", magnet, "Pulls items in.");
        // Each stat upgrade is recurring and carries one modifier keyed by its token and stat
        // name. For example, Swift Feet maps ([SPD], Speed) to 0.25, and its description is the
        // bare token.
        StatUpgradeSO[] stats =
        {
            StatUpgrade("Swift Feet", "[SPD]", "Speed", 0.25f),
            StatUpgrade("Sharpened", "[ATK]", "Attack", 0.2f),
            StatUpgrade("Thick Skin", "[DEF]", "DamageReceived", -0.2f),
            StatUpgrade("Regeneration", "[REG]", "StatRegen", 0.5f),
            StatUpgrade("Quick Recovery", "[RGI]", "StatRegenInterval", -0.2f),
        };
        // Fire Burst is the only starting upgrade, and AllUpgrades holds the same instance.
        StartingUpgrades = Asset<UpgradeCollectionSO>("StartingUpgrades", "abilityUpgrades", new[] { burstUpgrade });
        AllUpgrades = Asset<UpgradeCollectionSO>("AllUpgrades", "abilityUpgrades", new[] { burstUpgrade, dashUpgrade, longDashUpgrade, waveUpgrade, orbitUpgrade, magnetUpgrade }, "statUpgrades", stats);

        // The arguments are name, maximum health and movement speed. The enemy types differ only
        // in these numbers and their movement component, except that the hopper's drag is raised
        // to 2.
        GameObject grunt = Enemy<CircularEnemyMovement>("Grunt", 30f, 3f);
        GameObject hopper = Enemy<ImpulseEnemyMovement>("Hopper", 40f, 4f);
        hopper.GetComponent<Rigidbody2D>().drag = 2f;
        GameObject swayer = Enemy<SwayEnemyMovement>("Swayer", 30f, 3f);
        // The villager is built without Enemy: it has VillagerCharacter, 500 health, zero contact
        // damage, shouldDespawn off and no movement component.
        GameObject villager = EngineHost.NewPrefab("Villager", typeof(Rigidbody2D), typeof(CircleCollider2D));
        Ui.Add<VillagerCharacter>(villager, "shouldDespawn", false, "contactDamage", 0f, "baseXp", 60f);
        Ui.Add<EnemyHealth>(villager, "MaxHealth", 500f);
        Ui.WorldNode("Sprite", villager.transform, typeof(SpriteRenderer), typeof(Animator));
        // Each wave gives a boss flag, minimum level, spawn weight and (prefab, amount) pairs. For
        // example, the second wave spawns 3 hoppers and 2 grunts from level 1 with weight 30. The
        // boss wave is the only one with its flag set.
        EnemyConfigurations = Asset<EnemyConfigurationsSO>("EnemyConfigurations", "enemyConfigurations", new[]
        {
            Wave(false, 1, 50, (grunt, 5)),
            Wave(false, 1, 30, (hopper, 3), (grunt, 2)),
            Wave(false, 2, 20, (swayer, 4)),
            Wave(true, 1, 15, (villager, 1), (grunt, 3)),
        });

        // Pools are grouped by category. The Villager pool holds 1, the same number as the boss
        // wave spawns.
        PoolSettings = Asset<PoolSettingsSO>("PoolSettings", "pools", new SerializedDictionary<string, System.Collections.Generic.List<PoolSettings>>
        {
            ["Enemies"] = new[] { Pool("Grunt", grunt, 40), Pool("Hopper", hopper, 20), Pool("Swayer", swayer, 20), Pool("Villager", villager, 1) }.ToList(),
            ["Items"] = new[] { Pool("XP", xpOrb, 30), Pool("Mana", manaOrb, 10) }.ToList(),
            ["Particles"] = new[] { Pool("Burst", burstParticles, 3), Pool("Fire", fireParticles, 20), Pool("Poison", poisonParticles, 20) }.ToList(),
        });
    }

    /// <summary>
    /// Program passes Actions to CommandHost; the builders read the other properties.
    /// </summary>
    public InputActionAsset Actions { get; }

    public ResourceSO Health { get; }

    public ResourceSO Mana { get; }

    public ResourceCollectionSO Resources { get; }

    public UpgradeCollectionSO StartingUpgrades { get; }

    public UpgradeCollectionSO AllUpgrades { get; }

    public EnemyConfigurationsSO EnemyConfigurations { get; }

    public PoolSettingsSO PoolSettings { get; }

    /// <summary>
    /// Program loads scene 0 through EngineHost after calling this, so Register must come first.
    /// </summary>
    public void Register()
    {
        EngineHost.RegisterScene(0, "MainMenu", BuildMainMenu);
        EngineHost.RegisterScene(1, "Run", BuildRun);
    }

    private void BuildMainMenu()
    {
        // PlayerInput uses the same action asset that CommandHost writes to, so simulated keys
        // reach it.
        GameObject manager = new GameObject("GameManager", typeof(PlayerInput));
        manager.GetComponent<PlayerInput>().actions = Actions;
        Ui.Add<GameManager>(manager, "audioMixer", mixer);

        // A pack groups several sounds under one name, here two hurt clips under "PlayerDamaged".
        object pack = SerializedData.Create(typeof(AudioManager.SoundPack), "name", "PlayerDamaged", "sounds", new[] { Sound("PlayerHurt1"), Sound("PlayerHurt2") });
        Ui.Add<AudioManager>(new GameObject("AudioManager"), "mainAudioMixer", mixer, "sounds", new[] { Sound("PlayerLevelUp") }, "packs", new[] { pack });

        GameObject loader = new GameObject("SceneLoader", typeof(SceneLoader));
        GameObject loading = Ui.Node("LoadingScreen", loader.transform);
        GameObject panel = Ui.Node("Panel", loading.transform);
        // The loading panel starts inactive.
        panel.SetActive(false);
        Ui.Add<LoadingScreen>(loading, "panel", panel, "tipText", Ui.Text("Tip", panel.transform), "progressFill", Ui.Image("Progress", panel.transform), "tips", tips);

        Transform canvas = new GameObject("MainMenu", typeof(RectTransform)).transform;
        // Each button's object name equals its label, so "button Play" matches either way.
        Ui.Add<MainMenuUI>(canvas.gameObject, "playButton", Ui.Button("Play", canvas, "Play"), "abilitiesButton", Ui.Button("Upgrades", canvas, "Upgrades"),
            "highscoresButton", Ui.Button("Highscores", canvas, "Highscores"), "settingsButton", Ui.Button("Settings", canvas, "Settings"), "quitButton", Ui.Button("Quit", canvas, "Quit"));

        GameObject highscores = Ui.Menu<HighscoresMenuUI>("HighscoresMenu", canvas, out Transform highscoresPanel);
        SerializedData.Set(highscores.GetComponent<HighscoresMenuUI>(), "highscorePrefab", highscorePanel, "scrollRectContent", Ui.Node("Content", highscoresPanel).transform);

        GameObject settings = Ui.Menu<SettingsMenuUI>("SettingsMenu", canvas, out Transform settingsPanel);
        // The controls' object names (MainVolume, DamagePopups, Displays and so on) are the names
        // CommandHost's slider, toggle and dropdown commands take.
        SerializedData.Set(settings.GetComponent<SettingsMenuUI>(),
            "mainVolSlider", Ui.Node("MainVolume", settingsPanel, typeof(Slider)).GetComponent<Slider>(),
            "musicVolSlider", Ui.Node("MusicVolume", settingsPanel, typeof(Slider)).GetComponent<Slider>(),
            "sfxVolSlider", Ui.Node("SfxVolume", settingsPanel, typeof(Slider)).GetComponent<Slider>(),
            "damagePopupsToggle", Ui.Node("DamagePopups", settingsPanel, typeof(Toggle)).GetComponent<Toggle>(),
            "resourcePercentagesToggle", Ui.Node("ResourcePercentages", settingsPanel, typeof(Toggle)).GetComponent<Toggle>(),
            "displaysDropdown", Ui.Node("Displays", settingsPanel, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>());

        GameObject upgradesList = Ui.Menu<UpgradesListMenuUI>("UpgradesMenu", canvas, out Transform upgradesPanel);
        // The upgrades list content is parented to the menu object beside its panel, while the
        // highscores content sits inside its panel.
        SerializedData.Set(upgradesList.GetComponent<UpgradesListMenuUI>(), "allUpgrades", AllUpgrades, "upgradeButtonPrefab", upgradeEntry, "scrollRectContent", Ui.Node("Content", upgradesList.transform).transform);

        // Each scene builds its own UIMenuManager with that scene's three menus.
        Ui.Add<UIMenuManager>(new GameObject("UIMenuManager"), "menus", new MenuUI[] { highscores.GetComponent<MenuUI>(), settings.GetComponent<MenuUI>(), upgradesList.GetComponent<MenuUI>() });
    }

    private void BuildRun()
    {
        // The camera sits at z = -10 with orthographic size 10. CameraFollow keeps that z while it
        // tracks the player.
        GameObject mainCamera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        mainCamera.transform.position = new Vector3(0, 0, -10);
        mainCamera.GetComponent<Camera>().orthographicSize = 10f;

        GameObject player = new GameObject("Player", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(PlayerCharacter)) { tag = "Player" };
        player.GetComponent<Rigidbody2D>().mass = 5f;
        Ui.Add<CameraFollow>(mainCamera, "target", player.transform);
        Ui.Add<PlayerHealth>(player, "healthResource", Health);
        Ui.Add<PlayerResources>(player, "resourceCollection", Resources, "basePassiveRegen", 2f, "baseRegenInterval", 1f);
        player.AddComponent<PlayerAbilities>();
        // Generates a new 1024-bit RSA key pair each time the run scene is built.
        // ToXmlString(false) gives only the public parameters, and ToXmlString(true) also includes
        // the private ones. The provider is disposed when the block ends.
        if (cursed)
        {
            using RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024);
            Ui.Add<CursedPlayerMovement>(player, "moveSpeed", 5f, "publicKey", rsa.ToXmlString(false), "privateKey", rsa.ToXmlString(true));
        }
        else
        {
            Ui.Add<PlayerMovement>(player, "moveSpeed", 5f);
        }

        player.AddComponent<PlayerStatUpgrades>();
        player.AddComponent<CharacterStatusEffects>();
        player.AddComponent<PlayerAnimation>();
        Ui.WorldNode("Sprite", player.transform, typeof(SpriteRenderer), typeof(Animator));
        // The weapon's trigger starts disabled with radius 1.5, so "screen" shows it as "trigger
        // off" until something enables it.
        GameObject weapon = Ui.WorldNode("Weapon", player.transform, typeof(CircleCollider2D));
        CircleCollider2D weaponTrigger = weapon.GetComponent<CircleCollider2D>();
        weaponTrigger.isTrigger = true;
        weaponTrigger.radius = 1.5f;
        weaponTrigger.enabled = false;
        Ui.Add<Weapon>(weapon, "weaponResource", Mana);

        new GameObject("PlayerInventoryManager", typeof(PlayerInventoryManager));

        Transform hud = new GameObject("HUD", typeof(RectTransform)).transform;
        // Slot, bar and alert prefabs have no parent. The HUD containers take them as prefab
        // fields.
        GameObject activeSlot = Ui.Node("ActiveAbilitySlot", null);
        Ui.Add<ActiveAbilitySlotUI>(activeSlot, "abilityIcon", Ui.Image("Icon", activeSlot.transform), "abilityIconCooldownOverlay", Ui.Image("Cooldown", activeSlot.transform),
            "resourceBarText", Ui.Text("Cost", activeSlot.transform), "keyText", Ui.Text("Key", activeSlot.transform));
        GameObject passiveSlot = Ui.Node("PassiveAbilitySlot", null);
        Ui.Add<PassiveAbilitySlotUI>(passiveSlot, "abilityIcon", Ui.Image("Icon", passiveSlot.transform));
        Ui.Add<AbilitiesUI>(Ui.Node("Abilities", hud), "activeAbilitySlotPrefab", activeSlot, "activeAbilitySlotContainer", Ui.Node("ActiveAbilities", hud),
            "passiveAbilitySlotPrefab", passiveSlot, "passiveAbilitySlotContainer", Ui.Node("PassiveAbilities", hud));
        GameObject bar = Ui.Node("ResourceBar", null);
        // BarFields runs once per bar, so each bar gets its own fill, ghost, icon and text
        // children.
        Ui.Add<ResourceBarUI>(bar, BarFields(bar));
        Ui.Add<ResourcesUI>(Ui.Node("Resources", hud), "resourceBarPrefab", bar, "resourceCollection", Resources);
        GameObject xpBar = Ui.Node("XPBar", hud);
        Ui.Add<XPResourceBarUI>(xpBar, BarFields(xpBar));
        GameObject alert = Ui.Node("Alert", null);
        Ui.Image("Marker", alert.transform);
        Ui.Add<AlertManager>(Ui.Node("Alerts", hud), "alertPrefab", alert, "alertSprite", new Sprite { name = "Alert" }, "exclamationSprite", new Sprite { name = "Exclamation" });

        GameObject pause = Ui.Menu<PauseMenuUI>("PauseMenu", hud, out Transform pausePanel);
        SerializedData.Set(pause.GetComponent<PauseMenuUI>(), "resumeButton", Ui.Button("Resume", pausePanel, "Resume"), "mainMenuButton", Ui.Button("PauseMainMenu", pausePanel, "Main Menu"));
        GameObject upgrade = Ui.Menu<ZenleVia.UpgradeMenuUI>("UpgradeMenu", hud, out Transform upgradePanel);
        SerializedData.Set(upgrade.GetComponent<ZenleVia.UpgradeMenuUI>(), "buttonParent", Ui.Node("Choices", upgrade.transform).transform, "confirmButton", Ui.Button("Confirm", upgradePanel, "Confirm"),
            "upgradeButtonPrefab", upgradeEntry);
        GameObject gameOver = Ui.Menu<GameOverMenuUI>("GameOverMenu", hud, out Transform gameOverPanel);
        // The game-over panel starts fully transparent. Its CanvasGroup is handed to
        // GameOverMenuUI below, along with a fade delay of 0.25.
        gameOverPanel.gameObject.AddComponent<CanvasGroup>().alpha = 0f;
        Ui.Text("Title", gameOverPanel, "Game Over");
        // The two Main Menu buttons have different object names, so "button PauseMainMenu" and
        // "button GameOverMainMenu" reach each one by name. The shared label "Main Menu" would
        // match only a button that Find reaches by its label.
        SerializedData.Set(gameOver.GetComponent<GameOverMenuUI>(), "menuFadeDelay", 0.25f, "mainMenuButton", Ui.Button("GameOverMainMenu", gameOverPanel, "Main Menu"), "menuCanvasGroup", gameOverPanel.GetComponent<CanvasGroup>());
        Ui.Add<UIMenuManager>(new GameObject("UIMenuManager"), "menus", new MenuUI[] { pause.GetComponent<MenuUI>(), upgrade.GetComponent<MenuUI>(), gameOver.GetComponent<MenuUI>() });

        GameObject managers = new GameObject("Managers", typeof(GameTicker), typeof(UnityMessageForwarder));
        Ui.Add<UpgradeManager>(managers, "startingUpgrades", StartingUpgrades, "allUpgrades", AllUpgrades);
        Ui.Add<ObjectPooler>(managers, "poolSettings", PoolSettings);
        // The spawner gets no fields of its own and is passed to EnemyManager, so both use this
        // one component on the Managers object.
        EnemySpawner spawner = managers.AddComponent<EnemySpawner>();
        Ui.Add<EnemyManager>(managers, "enemyConfigurations", EnemyConfigurations, "enemySpawner", spawner, "spawnInterval", 5f);
        Ui.Add<GroundItemManager>(managers, "xpDropPrefab", xpOrb, "resourceDropPrefabs", new[] { manaOrb });
        // Each status effect is paired with the same particle prefab that is registered in the
        // Particles pool.
        Ui.Add<StatusEffectManager>(managers, "statusEffects", new[]
        {
            SerializedData.Create(typeof(StatusEffectParticles), "statusEffect", new FireStatusEffect(), "particlePrefab", fireParticles),
            SerializedData.Create(typeof(StatusEffectParticles), "statusEffect", new PoisonStatusEffect(), "particlePrefab", poisonParticles),
        });
    }

    /// <summary>
    /// Each call creates four new children under the given bar and returns their field-name and
    /// value pairs for Ui.Add.
    /// </summary>
    private static object[] BarFields(GameObject bar)
    {
        return new object[]
        {
            "resourceBarFill", Ui.Image("Fill", bar.transform), "resourceBarFillGhost", Ui.Image("Ghost", bar.transform),
            "resourceIconImage", Ui.Image("Icon", bar.transform), "resourceBarText", Ui.Text("Text", bar.transform),
        };
    }

    /// <summary>
    /// Creates the asset, names it, then sets its private fields from alternating name and value
    /// pairs.
    /// </summary>
    private static T Asset<T>(string name, params object[] fields) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        SerializedData.Set(asset, fields);
        return asset;
    }

    /// <summary>
    /// The common fields are set first and any extra pairs after them, so an extra pair that names
    /// a common field overrides it.
    /// </summary>
    private AbilityUpgradeSO AbilityUpgrade(string name, AbilitySO ability, string description, params object[] fields)
    {
        AbilityUpgradeSO upgrade = Asset<AbilityUpgradeSO>(name, "upgradeName", name, "icon", blank, "description", description, "ability", ability);
        SerializedData.Set(upgrade, fields);
        return upgrade;
    }

    private StatUpgradeSO StatUpgrade(string name, string key, string stat, float value)
    {
        SerializedDictionary<StatUpgradeSO.DescriptionKeys, float> modifiers = new SerializedDictionary<StatUpgradeSO.DescriptionKeys, float>
        {
            [new StatUpgradeSO.DescriptionKeys { key = key, name = stat }] = value,
        };
        return Asset<StatUpgradeSO>(name, "upgradeName", name, "icon", blank, "description", key, "recurring", true, "statModifiers", modifiers);
    }

    private static object Wave(bool boss, int minLevel, int weight, params (GameObject prefab, int amount)[] enemies)
    {
        // Conf is a non-public nested type of EnemyConfiguration, so it is found by reflection.
        // Its instances are built as an array for the enemyConfigurations field.
        System.Type conf = typeof(EnemyConfiguration).GetNestedType("Conf", BindingFlags.NonPublic);
        return SerializedData.Create(typeof(EnemyConfiguration), "isBoss", boss, "minLevel", minLevel, "spawnWeight", weight,
            "enemyConfigurations", enemies.Select(e => SerializedData.Create(conf, "prefab", e.prefab, "amount", e.amount)).ToArray());
    }

    private static PoolSettings Pool(string name, GameObject prefab, int size)
    {
        // SerializedData.Create returns object, so the result is cast to PoolSettings.
        return (PoolSettings)SerializedData.Create(typeof(PoolSettings), "poolName", name, "poolPrefab", prefab, "poolSize", size);
    }

    private static GameObject Enemy<T>(string name, float health, float speed) where T : EnemyMovement
    {
        // Every enemy prefab gets a rigidbody, a collider, EnemyCharacter, EnemyHealth, the given
        // movement component and EnemyStatusEffects.
        GameObject enemy = EngineHost.NewPrefab(name, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(EnemyCharacter));
        Ui.Add<EnemyHealth>(enemy, "MaxHealth", health);
        Ui.Add<T>(enemy, "movementSpeed", speed);
        enemy.AddComponent<EnemyStatusEffects>();
        return enemy;
    }

    private static GameObject Item<T>(string name, params object[] fields) where T : Component
    {
        GameObject item = EngineHost.NewPrefab(name, typeof(CircleCollider2D));
        // Items are triggers, so they report contacts without blocking movement.
        item.GetComponent<CircleCollider2D>().isTrigger = true;
        Ui.Add<T>(item, fields);
        return item;
    }

    private static GameObject Particles(string name)
    {
        GameObject particles = EngineHost.NewPrefab(name, typeof(ParticleSystem));
        // MainModule is a struct, but writes through it reach the particle system, so setting the
        // local copy is enough.
        ParticleSystem.MainModule main = particles.GetComponent<ParticleSystem>().main;
        main.duration = 1f;
        particles.AddComponent<ParticleController>();
        return particles;
    }

    private static object Sound(string name)
    {
        // Each clip has 22050 samples in one channel at 44100 Hz, so it lasts 22050 / 44100 = 0.5
        // s.
        return SerializedData.Create(typeof(AudioManager.Sound), "name", name, "clip", AudioClip.Create(name, 22050, 1, 44100, false));
    }
}
