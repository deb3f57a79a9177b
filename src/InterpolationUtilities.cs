/*
 * Moves a float from a start value to an end value over a duration and passes each step to a
 * callback, either as a Unity coroutine or as an awaitable Task. Each form has a scaled and an
 * unscaled-time variant. The unscaled ones keep advancing when Time.timeScale is 0, which
 * GameManager relies on while easing the time scale itself.
 */
using System;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;

public class InterpolationUtilities
{
    public static IEnumerator LerpFloat(float startVal, float endVal, float lerpTime, Action<float> action)
    {
        // Yielding the inner enumerator makes Unity run it as a nested coroutine.
        yield return LerpFloatInternal(startVal, endVal, lerpTime, action, false);
    }

    public static IEnumerator LerpFloatUnscaled(float startVal, float endVal, float lerpTime, Action<float> action)
    {
        yield return LerpFloatInternal(startVal, endVal, lerpTime, action, true);
    }

    public static async Task LerpFloatAsync(float startVal, float endVal, float lerpTime, Action<float> action, 
        int? cancellationTimeInMS = null, CancellationToken useTokenCancel = default)
    {
        await LerpFloatAsyncInternal(startVal, endVal, lerpTime, action, false, cancellationTimeInMS, useTokenCancel);
    }

    public static async Task LerpFloatAsyncUnscaled(float startVal, float endVal, float lerpTime, Action<float> action,
        int? cancellationTimeInMS = null, CancellationToken useTokenCancel = default)
    {
        await LerpFloatAsyncInternal(startVal, endVal, lerpTime, action, true, cancellationTimeInMS, useTokenCancel);
    }

    private static async Task LerpFloatAsyncInternal(float startVal, float endVal, float lerpTime, Action<float> action,
        bool unscaled = false, int?  cancellationTimeInMS = null, CancellationToken useTokenCancel = default)
    {
        CancellationToken cToken = new CancellationToken();
        using CancellationTokenSource cTokenSource = new CancellationTokenSource();
        if(cancellationTimeInMS != null)
        {
            cTokenSource.CancelAfter((int)cancellationTimeInMS);
            cToken = cTokenSource.Token;
        }

        // A caller token replaces the timeout token, so when both are given only the caller's
        // token cancels.
        if (useTokenCancel != default)
        {
            cToken = useTokenCancel;
        }

        float currentLerpTime = 0;

        // The fraction is sampled before time advances and never reaches 1, so the exact end value
        // is sent after the loop; a lerpTime of 0 or less goes straight to it. For example,
        // lerpTime 1 at 60 fps sends about 60 values from 0 up to near 0.98, then 1.
        while (currentLerpTime < lerpTime)
        {
            // Cancellation throws OperationCanceledException, so the end value is never sent.
            cToken.ThrowIfCancellationRequested();
            float lerpedVal = Mathf.Lerp(startVal, endVal, currentLerpTime / lerpTime);
            action(lerpedVal);

            currentLerpTime += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            await Task.Yield();
        }

        action(endVal);
    }

    private static IEnumerator LerpFloatInternal(float startVal, float endVal, float lerpTime, Action<float> action, bool unscaled = false)
    {
        float currentLerpTime = 0;

        while(currentLerpTime < lerpTime)
        {
            float lerpedVal = Mathf.Lerp(startVal, endVal, currentLerpTime / lerpTime);
            action(lerpedVal);

            currentLerpTime += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;

            yield return null;
        }

        action(endVal);
    }
}
