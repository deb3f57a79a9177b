/*
 * Checks library helpers directly, without playing: the state machine, the dictionary and
 * component extensions, mouse aiming, the frame-driven float lerps and easings, tips and the
 * upgrade collection. Time moves only through EngineHost.Frame calls with a fixed 0.125-second
 * step, so each lerp's sequence of values can be predicted exactly. RunFrames pumps those frames
 * until a task finishes. Most tests build their own objects and ScriptableObjects instead of using
 * the example scenes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using ZenleVia;
using Easing = ZenleVia.InterpolationUtilities.EasingMethods;
using Lerp = ZenleVia.InterpolationUtilities;

/// <summary>Library parts that no game code calls, checked against their stated behaviour.</summary>
public class LibraryTests : GameTest
{
    [Fact]
    public void StateMachine_SwitchesToTheFirstStateOfExactlyThatType()
    {
        RecordingState first = ScriptableObject.CreateInstance<RecordingState>();
        RecordingState second = ScriptableObject.CreateInstance<RecordingState>();
        OtherState other = ScriptableObject.CreateInstance<OtherState>();
        // Sharing one log between the OtherState and the first RecordingState puts the order of
        // starts and ends across both states into one list, while second keeps its own log to show
        // it is never touched.
        other.Log = first.Log;
        StateMachine machine = new GameObject("Machine").AddComponent<StateMachine>();
        // OtherState derives from RecordingState and comes first in the list, yet the expected log
        // shows the machine picks the first entry of exactly the requested type, not a subclass.
        SerializedData.Set(machine, "states", new List<State> { other, first, second });

        machine.SwitchState<RecordingState>();
        Assert.Same(first, machine.CurrentState);
        machine.SwitchState<OtherState>();
        // Switching to the state that is already running still ends and restarts it, which gives
        // the extra OtherState end and start in the log.
        machine.SwitchState<OtherState>();
        // No entry is of exactly type State, so this call changes nothing and other stays current.
        machine.SwitchState<State>();

        Assert.Equal(new[] { "RecordingState start", "RecordingState end", "OtherState start", "OtherState end", "OtherState start" }, first.Log);
        Assert.Empty(second.Log);
        Assert.Same(other, machine.CurrentState);
    }

    [Fact]
    public void Extensions_AddOrUpdateAddsOrOverwrites()
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string> { ["a"] = "1" };
        dictionary.AddOrUpdate("a", "2");
        dictionary.AddOrUpdate("b", "3");

        Assert.Equal(new Dictionary<string, string> { ["a"] = "2", ["b"] = "3" }, dictionary);
    }

    [Fact]
    public void ComponentExtensions_FindInSelfOrActiveChildren()
    {
        GameObject parent = new GameObject("Parent");
        GameObject child = new GameObject("Child", typeof(SpriteRenderer));
        child.transform.SetParent(parent.transform);

        Assert.True(parent.transform.TryGetComponentInChildren(out SpriteRenderer found));
        Assert.Same(child.GetComponent<SpriteRenderer>(), found);
        // Deactivating the child hides its renderer from the search, and the failed lookup leaves
        // the out value null.
        child.SetActive(false);
        Assert.False(parent.transform.TryGetComponentInChildren(out found));
        Assert.Null(found);
    }

    [Fact]
    public void MouseInputUtility_AimsFromTheMainCameraOrTheOneGiven()
    {
        new GameObject("Main", typeof(Camera)) { tag = "MainCamera" }.GetComponent<Camera>().orthographicSize = 10f;
        Camera other = new GameObject("Other", typeof(Camera)).GetComponent<Camera>();
        other.transform.position = new Vector3(10, 0);
        // The test expects this point to land at world x 10 through the main camera at the origin;
        // the other camera keeps Unity's default orthographic size of 5, so the same offset is
        // half as far, 5, added to its x of 10, giving 15.
        Input.SetMousePosition(new Vector3(1500, 540));

        Assert.Equal(10f, MouseInputUtility.GetMousePosInWorld().x, 3);
        Assert.Equal(15f, MouseInputUtility.GetMousePosInWorld(other).x, 3);
        // From (4, 8) to the mouse at (10, 0) is (6, -8), of length 10, so the normalized
        // direction is (0.6, -0.8).
        Assert.Equal(new Vector2(0.6f, -0.8f), MouseInputUtility.GetDirectionToMouse(new Vector2(4, 8)));
    }

    [Fact]
    public void ZenleViaInterpolation_StepsWithFramesEndsOnTheEndValueUnlessCancelled()
    {
        // Every later frame advances time by 0.125 s, so a 0.5 s lerp takes four steps of 0.25:
        // the start value is reported at once and each frame adds the next.
        EngineHost.Frame(0.125f);
        List<float> values = new List<float>();
        Task lerp = Lerp.LerpFloatAsync(0, 1, 0.5f, values.Add, CancellationToken.None);
        RunFrames(lerp);
        Assert.Equal(new[] { 0f, 0.25f, 0.5f, 0.75f, 1f }, values);

        List<float> cancelled = new List<float>();
        CancellationTokenSource cancel = new CancellationTokenSource();
        lerp = Lerp.LerpFloatAsync(0, 1, 0.5f, cancelled.Add, cancel.Token);
        // One frame passes before cancelling, so only the start value and the first step, 0.25,
        // are reported and the end value is never sent.
        EngineHost.Frame(0.125f);
        cancel.Cancel();
        RunFrames(lerp);
        Assert.Equal(new[] { 0f, 0.25f }, cancelled);

        // With time scale zero a scaled lerp could not advance; the unscaled variant still reaches
        // 1.
        Time.timeScale = 0f;
        List<float> unscaled = new List<float>();
        RunFrames(Lerp.LerpFloatAsyncUnscaled(0, 1, 0.25f, unscaled.Add, CancellationToken.None));
        Assert.Equal(1f, unscaled.Last());
        List<float> instant = new List<float>();
        // A zero duration completes synchronously and reports only the end value.
        Assert.True(Lerp.LerpFloatAsync(0, 1, 0, instant.Add, CancellationToken.None).IsCompleted);
        Assert.Equal(new[] { 1f }, instant);
    }

    [Fact]
    public void ZenleViaInterpolation_EasingsKeepTheirEndsAndOvershoot()
    {
        Func<float, float>[] easings =
        {
            Easing.EaseOutBack, Easing.EaseInBack, Easing.EaseInOutBack, Easing.EaseOutElastic, Easing.EaseInElastic, Easing.EaseInOutElastic,
            Easing.EaseOutBounce, Easing.EaseInBounce, Easing.EaseInOutBounce, Easing.EaseOutExponential, Easing.EaseInExponential, Easing.EaseInOutExponential,
        };
        // Each easing, rounded to four places, must map 0 to 0 and 1 to 1.
        Assert.All(easings, ease => Assert.Equal((0f, 1f), ((float)Math.Round(ease(0f), 4), (float)Math.Round(ease(1f), 4))));
        // The back easings leave the 0 to 1 range near their ends: about 1.0465 on the way out and
        // the mirrored value, about -0.0465, on the way in.
        Assert.InRange(Easing.EaseOutBack(0.8f), 1.0455f, 1.0475f);
        Assert.InRange(Easing.EaseInBack(0.2f), -0.0475f, -0.0455f);
        Assert.Equal(0.5f, Easing.EaseInOutBack(0.5f), 4);
        // The bounce's first arc touches 1 at t = 1/2.75.
        Assert.Equal(1f, Easing.EaseOutBounce(1f / 2.75f), 4);
    }

    [Fact]
    public void GlobalInterpolation_CoroutineAndAsyncLerpsReachTheEndAndAsyncThrowsWhenCancelled()
    {
        EngineHost.Frame(0.125f);
        List<float> values = new List<float>();
        // The coroutine form first yields a nested enumerator that does the stepping; the test
        // drives it by hand, and each MoveNext reads the same 0.125 s delta, so 0.25 s from 2 to 4
        // gives 2, 3, 4.
        System.Collections.IEnumerator outer = InterpolationUtilities.LerpFloat(2, 4, 0.25f, values.Add);
        Assert.True(outer.MoveNext());
        System.Collections.IEnumerator inner = (System.Collections.IEnumerator)outer.Current;
        while (inner.MoveNext())
        {
        }

        Assert.Equal(new[] { 2f, 3f, 4f }, values);

        List<float> async = new List<float>();
        RunFrames(InterpolationUtilities.LerpFloatAsync(2, 4, 0.25f, async.Add));
        Assert.Equal(new[] { 2f, 3f, 4f }, async);
        CancellationTokenSource cancel = new CancellationTokenSource();
        // Here the token goes through useTokenCancel, and the test requires the task itself to end
        // in the Canceled state.
        Task cancelled = InterpolationUtilities.LerpFloatAsync(2, 4, 0.25f, _ => { }, useTokenCancel: cancel.Token);
        cancel.Cancel();
        RunFrames(cancelled);
        Assert.True(cancelled.IsCanceled);

        // The 1 passed after the callback makes a 100-second lerp end as cancelled long before its
        // duration; the loop sleeps 10 ms between frames, up to 100 times, so real time as well as
        // frame time passes.
        Task timedOut = InterpolationUtilities.LerpFloatAsync(2, 4, 100f, _ => { }, 1);
        for (int i = 0; i < 100 && !timedOut.IsCompleted; i++)
        {
            Thread.Sleep(10);
            EngineHost.Frame(0.125f);
        }

        Assert.True(timedOut.IsCanceled);
    }

    [Fact]
    public void Tips_GivesEachTipAndThrowsWhenThereAreNone()
    {
        TipsSO tips = ScriptableObject.CreateInstance<TipsSO>();
        SerializedData.Set(tips, "gameTips", new[] { "a", "b", "c" });
        // A hundred draws are taken as enough to see all three tips; the distinct sorted draws
        // must be exactly the stored set.
        Assert.Equal(new[] { "a", "b", "c" }, Enumerable.Range(0, 100).Select(_ => tips.GetRandomTip()).Distinct().OrderBy(t => t));

        // A fresh TipsSO throws IndexOutOfRangeException instead of returning a tip.
        Assert.Throws<IndexOutOfRangeException>(() => ScriptableObject.CreateInstance<TipsSO>().GetRandomTip());
    }

    [Fact]
    public void UpgradeCollection_AddsOnceRemovesAndSortsByName()
    {
        UpgradeCollectionSO collection = ScriptableObject.CreateInstance<UpgradeCollectionSO>();
        UpgradeSO Upgrade(string name) => Setup.AllUpgrades.Upgrades.First(u => u.UpgradeName == name);
        // Swift Feet is added twice but kept once.
        foreach (string name in new[] { "Swift Feet", "Orbiters", "Dash", "Sharpened", "Swift Feet" })
        {
            collection.AddUpgrade(Upgrade(name));
        }

        collection.RemoveUpgrade(Upgrade("Orbiters"));
        // Removing an upgrade that was never added changes nothing.
        collection.RemoveUpgrade(Upgrade("Magnet"));
        Assert.Equal(new[] { "Dash", "Swift Feet", "Sharpened" }, collection.Upgrades.Select(u => u.UpgradeName));

        // Sorting is by name, so Sharpened moves ahead of Swift Feet.
        collection.SortUpgrades();
        Assert.Equal(new[] { "Dash", "Sharpened", "Swift Feet" }, collection.Upgrades.Select(u => u.UpgradeName));
    }

    /// <summary>
    /// Pumps at most 20 frames of 0.125 s, 2.5 s of game time, and fails if the task has not
    /// finished by then.
    /// </summary>
    private static void RunFrames(Task task)
    {
        for (int i = 0; i < 20 && !task.IsCompleted; i++)
        {
            EngineHost.Frame(0.125f);
        }

        Assert.True(task.IsCompleted);
    }
}
