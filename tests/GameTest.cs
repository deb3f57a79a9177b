using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZenleVia;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the engine tests: a fresh engine, game statics and data folder per test, the example's scenes and
/// its command host, and a few ways to find what the game shows.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        EngineHost.Reset();
        EngineHost.RealTime = false;
        ResetGameStatics();
        Folder = Directory.CreateTempSubdirectory("game-test").FullName;
        Application.persistentDataPath = Folder;
        Application.dataPath = Folder;
        Setup = new GameSetup(false);
    }

    protected string Folder { get; }

    protected GameSetup Setup { get; private set; }

    protected CommandHost Host { get; private set; }

    protected static PlayerCharacter Player => UnityEngine.Object.FindAnyObjectByType<PlayerCharacter>();

    /// <summary>Cleans up; a test fails here if a game script threw while it ran.</summary>
    public void Dispose()
    {
        List<Exception> thrown = EngineHost.Exceptions.ToList();
        EngineHost.Reset();
        Directory.Delete(Folder, true);
        Assert.Empty(thrown);
    }

    /// <summary>Starts the game as the example does: scene 0, two frames.</summary>
    protected void Start(bool cursed = false)
    {
        Setup = cursed ? new GameSetup(true) : Setup;
        Setup.Register();
        Host = new CommandHost(Setup.Actions);
        EngineHost.LoadFirstScene();
        Host.Frames(2);
    }

    /// <summary>Starts the game, plays, and runs a few frames.</summary>
    protected void StartRun(bool cursed = false)
    {
        Start(cursed);
        Play();
        Host.Frames(5);
    }

    /// <summary>Presses Play and runs frames until the run scene is up and started.</summary>
    protected void Play()
    {
        Do("button Play");
        Until(() => SceneManager.GetActiveScene().buildIndex == 1);
        Host.Frames(2);
    }

    protected void QuitRun()
    {
        Do("press Escape", "button PauseMainMenu");
        Until(() => SceneManager.GetActiveScene().buildIndex == 0);
    }

    /// <summary>Runs commands that print nothing (a button that is not found prints).</summary>
    protected void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.Equal("", Host.Execute(command));
        }
    }

    protected void Frames(int count) => Host.Frames(count);

    /// <summary>Runs frames, in real time, until the condition holds (at most the given number).</summary>
    protected void Until(Func<bool> condition, int maxFrames = 600)
    {
        bool realTime = EngineHost.RealTime;
        EngineHost.RealTime = true;
        for (int i = 0; i < maxFrames && !condition(); i++)
        {
            Host.Frames(1);
        }

        EngineHost.RealTime = realTime;
        Assert.True(condition(), "condition not met in " + maxFrames + " frames");
    }

    /// <summary>An object by path from a root of the shown scenes, e.g. "HUD/XPBar/Text".</summary>
    protected static GameObject Find(string path)
    {
        string[] parts = path.Split('/', 2);
        Transform root = CommandHost.Roots().First(r => r.name == parts[0]).transform;
        return (parts.Length == 1 ? root : root.Find(parts[1]))?.gameObject;
    }

    protected Newtonsoft.Json.Linq.JObject Json(string file)
    {
        return Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(Folder, file)));
    }

    protected static string Text(string path) => Find(path).GetComponent<TMPro.TMP_Text>().text;

    protected static T[] Shown<T>()
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(root => root.GetComponentsInChildren<T>()).ToArray();
    }

    protected static string[] Offered()
    {
        return Find("HUD/UpgradeMenu/Choices").GetComponentsInChildren<UpgradeButtonProperties>().Select(p => p.UpgradeNameText.text).ToArray();
    }

    protected static float Db(string parameter)
    {
        object mixer = typeof(AudioManager).GetField("mainAudioMixer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AudioManager.Instance);
        Assert.True(((UnityEngine.Audio.AudioMixer)mixer).GetFloat(parameter, out float value));
        return value;
    }

    protected AbilitySO Ability(string upgradeName)
    {
        return Setup.AllUpgrades.Upgrades.OfType<AbilityUpgradeSO>().First(u => u.UpgradeName == upgradeName).Ability;
    }

    protected GameObject Prefab(string category, string pool)
    {
        return Setup.PoolSettings.Pools[category].First(p => p.PoolName == pool).PoolPrefab;
    }

    /// <summary>Takes a free pooled instance of a prefab and places it, as the game's spawners do.</summary>
    protected T Spawn<T>(string category, string pool, Vector2 position) where T : ZenleVia.ObjectPools.IPoolable
    {
        Assert.True(ZenleVia.ObjectPools.ObjectPoolUtilities.TrySpawnPoolable(Prefab(category, pool), out T spawned, position));
        return spawned;
    }

    /// <summary>The game's static state that outlives scenes: events, singletons, caches, pools and options.</summary>
    private static void ResetGameStatics()
    {
        const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (Type type in typeof(GameManager).Assembly.GetTypes().Where(t => !t.IsDefined(typeof(CompilerGeneratedAttribute))))
        {
            foreach (FieldInfo field in type.GetFields(statics).Where(f => !f.IsLiteral))
            {
                Type fieldType = field.FieldType;
                if (field.IsInitOnly)
                {
                    (field.GetValue(null) as IDictionary)?.Clear();
                    (field.GetValue(null) as IList)?.Clear();
                }
                else if (fieldType.IsValueType)
                {
                    field.SetValue(null, Activator.CreateInstance(fieldType));
                }
                else
                {
                    bool fresh = !typeof(Delegate).IsAssignableFrom(fieldType) && !typeof(UnityEngine.Object).IsAssignableFrom(fieldType) && fieldType.GetConstructor(Type.EmptyTypes) != null;
                    field.SetValue(null, fresh ? Activator.CreateInstance(fieldType) : null);
                }
            }
        }
    }
}
