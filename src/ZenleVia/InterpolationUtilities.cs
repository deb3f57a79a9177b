/*
 * Animates float, Vector2, Vector3, Color and Quaternion values over time. Every public overload
 * forwards to one of two private generic loops, which call onUpdate with an interpolated value
 * once per step, yield between steps, and finish with the exact end value. The two loops differ
 * only in using scaled or unscaled frame time. Plain overloads pass a clamping lerp, while easing
 * overloads pass an unclamped lerp plus a curve, such as one from EasingMethods, that reshapes
 * progress; the three-point overloads chain two runs through a middle point.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace ZenleVia
{
    public static class InterpolationUtilities
    {
        /// <summary>
        /// Each step computes t = elapsed / lerpDuration, optionally eased, gets the value from
        /// lerpFunction and only then adds Time.deltaTime, so t stays below 1 and the run lasts
        /// lerpDuration seconds of scaled time. Example with lerpDuration 1 and 0.25 s frames:
        /// callbacks get t = 0, 0.25, 0.5 and 0.75, then elapsed reaches 1, the loop exits and the
        /// exact end value is sent, five calls in all. onUpdate may be null.
        /// </summary>
        private static async Task LerpAsync<T>(T startValue, T endValue, float lerpDuration, Action<T> onUpdate, Func<T, T, float, T> lerpFunction, CancellationToken cancellationToken, Func<float, float> easingFunction = null)
        {
            lerpDuration = Mathf.Abs(lerpDuration); // Make sure to prevent negative values

            // A zero duration would make elapsed / lerpDuration divide by zero, so the end value
            // is sent once instead, unless cancellation is already requested.
            if (lerpDuration == 0 && !cancellationToken.IsCancellationRequested)
            {
                onUpdate?.Invoke(endValue);
                return;
            }

            float elapsed = 0f;

            // Checked before every step: after cancellation the loop stops, the end value is not
            // sent and the task completes normally without throwing, leaving the target at its
            // last intermediate value.
            while (elapsed < lerpDuration && !cancellationToken.IsCancellationRequested)
            {
                float t = easingFunction != null ? easingFunction(elapsed / lerpDuration) : (elapsed / lerpDuration);
                T newValue = lerpFunction(startValue, endValue, t);

                elapsed += Time.deltaTime;
                onUpdate?.Invoke(newValue);

                // Task.Yield hands control back to Unity so the next step runs on a later pass;
                // when started from the main thread, the continuation resumes there, so onUpdate
                // can touch Unity objects.
                await Task.Yield();
            }

            if(!cancellationToken.IsCancellationRequested)
                onUpdate?.Invoke(endValue);
        }

        /// <summary>
        /// Same loop as LerpAsync, but advanced by Time.unscaledDeltaTime, so it runs in real time
        /// and still finishes when Time.timeScale is 0.
        /// </summary>
        private static async Task LerpAsyncUnscaled<T>(T startValue, T endValue, float lerpDuration, Action<T> onUpdate, Func<T, T, float, T> lerpFunction, CancellationToken cancellationToken, Func<float, float> easingFunction = null)
        {
            lerpDuration = Mathf.Abs(lerpDuration); // Make sure to prevent negative values

            if (lerpDuration == 0 && !cancellationToken.IsCancellationRequested)
            {
                onUpdate?.Invoke(endValue);
                return;
            }

            float elapsed = 0f;

            while (elapsed < lerpDuration && !cancellationToken.IsCancellationRequested)
            {
                float t = easingFunction != null ? easingFunction(elapsed / lerpDuration) : (elapsed / lerpDuration);
                T newValue = lerpFunction(startValue, endValue, t);

                elapsed += Time.unscaledDeltaTime;
                onUpdate?.Invoke(newValue);

                await Task.Yield();
            }

            if(!cancellationToken.IsCancellationRequested)
                onUpdate?.Invoke(endValue);
        }

        // Lerping Float

        public static Task LerpFloatAsync(float startValue, float endValue, float lerpDuration, Action<float> onUpdate, CancellationToken cancellationToken)
        {
            return LerpAsync(startValue, endValue, lerpDuration, onUpdate, Mathf.Lerp, cancellationToken);
        }

        public static Task LerpFloatAsync(float startValue, float endValue, float lerpDuration, Action<float> onUpdate, Func<float, float> easingFunction, CancellationToken cancellationToken)
        {
            // Easing overloads use LerpUnclamped because curves such as EaseOutBack leave the 0..1
            // range; EaseOutBack(0.5) is about 1.088, so lerping from 0 to 10 shows about 10.88 at
            // that point, which a clamping lerp would cut to 10.
            return LerpAsync(startValue, endValue, lerpDuration, onUpdate, Mathf.LerpUnclamped, cancellationToken, easingFunction);
        }

        public static Task LerpFloatAsyncUnscaled(float startValue, float endValue, float lerpDuration, Action<float> onUpdate, CancellationToken cancellationToken)
        {
            return LerpAsyncUnscaled(startValue, endValue, lerpDuration, onUpdate, Mathf.Lerp, cancellationToken);
        }

        public static Task LerpFloatAsyncUnscaled(float startValue, float endValue, float lerpDuration, Action<float> onUpdate, Func<float, float> easingFunction, CancellationToken cancellationToken)
        {
            return LerpAsyncUnscaled(startValue, endValue, lerpDuration, onUpdate, Mathf.LerpUnclamped, cancellationToken, easingFunction);
        }

        // Lerping 2D Vector

        public static Task LerpVector2Async(Vector2 startPoint, Vector2 endPoint, float lerpDuration, Action<Vector2> onUpdate, CancellationToken cancellationToken)
        {
            return LerpAsync(startPoint, endPoint, lerpDuration, onUpdate, Vector2.Lerp, cancellationToken);
        }

        public static Task LerpVector2Async(Vector2 startPoint, Vector2 endPoint, float lerpDuration, Action<Vector2> onUpdate, Func<float, float> easingFunction, CancellationToken cancellationToken)
        {
            return LerpAsync(startPoint, endPoint, lerpDuration, onUpdate, Vector2.LerpUnclamped, cancellationToken, easingFunction);
        }

        public static Task LerpVector2AsyncUnscaled(Vector2 startPoint, Vector2 endPoint, float lerpDuration, Action<Vector2> onUpdate, CancellationToken cancellationToken)
        {
            return LerpAsyncUnscaled(startPoint, endPoint, lerpDuration, onUpdate, Vector2.Lerp, cancellationToken);
        }

        public static Task LerpVector2AsyncUnscaled(Vector2 startPoint, Vector2 endPoint, float lerpDuration, Action<Vector2> onUpdate, Func<float, float> easingFunction, CancellationToken cancellationToken)
        {
            return LerpAsyncUnscaled(startPoint, endPoint, lerpDuration, onUpdate, Vector2.LerpUnclamped, cancellationToken, easingFunction);
        }

        // Lerping 3D Vector

        public static Task LerpVector3Async(Vector3 startPoint, Vector3 endPoint, float lerpDuration, Action<Vector3> onUpdate, CancellationToken cancellationToken)
        {
            return LerpAsync(startPoint, endPoint, lerpDuration, onUpdate, Vector3.Lerp, cancellationToken);
        }

        public static Task LerpVector3Async(Vector3 startPoint, Vector3 endPoint, float lerpDuration, Action<Vector3> onUpdate, Func<float, float> easingFunction, CancellationToken cancellationToken)
        {
            return LerpAsync(startPoint, endPoint, lerpDuration, onUpdate, Vector3.LerpUnclamped, cancellationToken, easingFunction);
        }

        /// <summary>
        /// Runs two eased interpolations back to back through midPoint, each taking half the
        /// duration, so the easing curve restarts at midPoint; a duration of 2 gives 1 s per half.
        /// If the token is cancelled during the first half, the second call sends nothing.
        /// </summary>
        public static async Task LerpVector3Async(Vector3 startPoint, Vector3 midPoint, Vector3 endPoint, float lerpDuration, Action<Vector3> onUpdate, Func<float, float> easingFunction, CancellationToken cancellationToken)
        {
            // Halving happens before LerpAsync takes the absolute value, so a total of -2 still
            // gives two 1 s halves.
            lerpDuration /= 2f;

            await LerpAsync(startPoint, midPoint, lerpDuration, onUpdate, Vector3.LerpUnclamped, cancellationToken, easingFunction);

            await LerpAsync(midPoint, endPoint, lerpDuration, onUpdate, Vector3.LerpUnclamped, cancellationToken, easingFunction);
        }

        public static Task LerpVector3AsyncUnscaled(Vector3 startPoint, Vector3 endPoint, float lerpDuration, Action<Vector3> onUpdate, CancellationToken cancellationToken)
        {
            return LerpAsyncUnscaled(startPoint, endPoint, lerpDuration, onUpdate, Vector3.Lerp, cancellationToken);
        }

        public static Task LerpVector3AsyncUnscaled(Vector3 startPoint, Vector3 endPoint, float lerpDuration, Action<Vector3> onUpdate, Func<float, float> easingFunction, CancellationToken cancellationToken)
        {
            return LerpAsyncUnscaled(startPoint, endPoint, lerpDuration, onUpdate, Vector3.LerpUnclamped, cancellationToken, easingFunction);
        }

        // Lerping Colors

        public static Task LerpColorAsync(Color startColor, Color endColor, float lerpDuration, Action<Color> onUpdate, CancellationToken cancellationToken)
        {
            return LerpAsync(startColor, endColor, lerpDuration, onUpdate, Color.Lerp, cancellationToken);
        }

        public static Task LerpColorAsync(Color startColor, Color endColor, float lerpDuration, Action<Color> onUpdate, Func<float, float> easingFunction, CancellationToken cancellationToken)
        {
            return LerpAsync(startColor, endColor, lerpDuration, onUpdate, Color.LerpUnclamped, cancellationToken, easingFunction);
        }

        public static Task LerpColorAsyncUnscaled(Color startColor, Color endColor, float lerpDuration, Action<Color> onUpdate, CancellationToken cancellationToken)
        {
            return LerpAsyncUnscaled(startColor, endColor, lerpDuration, onUpdate, Color.Lerp, cancellationToken);
        }

        public static Task LerpColorAsyncUnscaled(Color startColor, Color endColor, float lerpDuration, Action<Color> onUpdate, Func<float, float> easingFunction, CancellationToken cancellationToken)
        {
            return LerpAsyncUnscaled(startColor, endColor, lerpDuration, onUpdate, Color.LerpUnclamped, cancellationToken, easingFunction);
        }

        // Lerping Quaternions

        public static Task LerpQuaternionAsync(Quaternion startQuaternion, Quaternion endQuaternion, float lerpDuration, Action<Quaternion> onUpdate, CancellationToken cancellationToken)
        {
            // Quaternion.Lerp normalizes its result, so every value sent is a valid rotation.
            return LerpAsync(startQuaternion, endQuaternion, lerpDuration, onUpdate, Quaternion.Lerp, cancellationToken);
        }

        public static Task LerpQuaternionAsync(Quaternion startQuaternion, Quaternion endQuaternion, float lerpDuration, Action<Quaternion> onUpdate, Func<float, float> easingFunction, CancellationToken cancellationToken)
        {
            return LerpAsync(startQuaternion, endQuaternion, lerpDuration, onUpdate, Quaternion.LerpUnclamped, cancellationToken, easingFunction);
        }

        public static async Task LerpQuaternionAsync(Quaternion startPoint, Quaternion midPoint, Quaternion endPoint, float lerpDuration, Action<Quaternion> onUpdate, Func<float, float> easingFunction, CancellationToken cancellationToken)
        {
            lerpDuration /= 2f;

            await LerpAsync(startPoint, midPoint, lerpDuration, onUpdate, Quaternion.LerpUnclamped, cancellationToken, easingFunction);

            await LerpAsync(midPoint, endPoint, lerpDuration, onUpdate, Quaternion.LerpUnclamped, cancellationToken, easingFunction);
        }

        public static Task LerpQuaternionAsyncUnscaled(Quaternion startQuaternion, Quaternion endQuaternion, float lerpDuration, Action<Quaternion> onUpdate, CancellationToken cancellationToken)
        {
            return LerpAsyncUnscaled(startQuaternion, endQuaternion, lerpDuration, onUpdate, Quaternion.Lerp, cancellationToken);
        }

        public static Task LerpQuaternionAsyncUnscaled(Quaternion startQuaternion, Quaternion endQuaternion, float lerpDuration, Action<Quaternion> onUpdate, Func<float, float> easingFunction, CancellationToken cancellationToken)
        {
            return LerpAsyncUnscaled(startQuaternion, endQuaternion, lerpDuration, onUpdate, Quaternion.LerpUnclamped, cancellationToken, easingFunction);
        }

        /*
         * Various Interpolation Methods
         * @see https://easings.net/
         */
        public struct EasingMethods
        {
            // Back
            public static float EaseOutBack(float t)
            {
                // Gives 0 at t = 0 (1 - 2.70158 + 1.70158) and 1 at t = 1, rising above 1 in
                // between, for example about 1.088 at t = 0.5.
                return 1f + 2.70158f * Mathf.Pow(t - 1f, 3) + 1.70158f * Mathf.Pow(t - 1f, 2);
            }

            /// <summary>
            /// Dips below 0 before reaching 1 at t = 1 (2.70158 - 1.70158); t = 0.25 gives about
            /// -0.064.
            /// </summary>
            public static float EaseInBack(float t)
            {
                return 2.70158f * t * t * t - 1.70158f * t * t;
            }

            /// <summary>
            /// The first branch maps 0..0.5 to 0..0.5 with a dip below 0, and the second uses
            /// final_t = t - 1 for the overshooting half; both give 0.5 at t = 0.5, so the curve is
            /// continuous.
            /// </summary>
            public static float EaseInOutBack(float t)
            {
                float final_t = t - 1f;

                return t < 0.5f
                    ? t * t * 2 * (3.5949094f * t * 2 - 2.5949094f)
                    : final_t * final_t * 2 * (3.5949094f * final_t * 2 + 2.5949094f) + 1;
            }

            // Elastic
            public static float EaseOutElastic(float t)
            {
                // c4 gives one sine period per 0.3 of t. At t = 1 the formula yields about 1.0005,
                // so values near 1 are snapped to exactly 1.
                const float c4 = (2 * Mathf.PI) / 3;
                return t == 0
                    ? 0
                : Mathf.Approximately(t, 1)
                    ? 1
                : Mathf.Pow(2, -10 * t) * Mathf.Sin((t * 10 - 0.75f) * c4) + 1;
            }

            /// <summary>
            /// At t = 0 the formula would give about -0.0005, so that case returns exactly 0.
            /// </summary>
            public static float EaseInElastic(float t)
            {
                const float c4 = (2 * Mathf.PI) / 3;
                return t == 0
                    ? 0
                    : Mathf.Approximately(t, 1)
                    ? 1
                    : -Mathf.Pow(2, 10 * t - 10) * Mathf.Sin((t * 10 - 10.75f) * c4);
            }

            /// <summary>
            /// c5 gives a period of 0.225 in x; the two half-height branches both give 0.5 at x =
            /// 0.5.
            /// </summary>
            public static float EaseInOutElastic(float x)
            {
                const float c5 = 2 * Mathf.PI / 4.5f;
                return x == 0
                    ? 0
                    : Mathf.Approximately(x, 1)
                    ? 1
                    : x < 0.5f
                    ? -(Mathf.Pow(2, 20 * x - 10) * Mathf.Sin((20 * x - 11.125f) * c5)) / 2
                    : Mathf.Pow(2, -20 * x + 10) * Mathf.Sin((20 * x - 11.125f) * c5) / 2 + 1;
            }

            // Bounce
            public static float EaseOutBounce(float t)
            {
                // n1 is d1 squared, so the first parabola reaches exactly 1 at its breakpoint t =
                // 1 / d1, about 0.364.
                const float n1 = 7.5625f;
                const float d1 = 2.75f;

                if (t < 1 / d1) return n1 * t * t;
                // The compound assignment shifts t before its second read, giving n1 * (t -
                // shift)^2 plus a floor; the curve dips to 0.75, 0.9375 and 0.984375 between
                // breakpoints, and at t = 1 the last branch gives 0.015625 + 0.984375 = 1.
                if (t < 2 / d1) return n1 * (t -= 1.5f / d1) * t + 0.75f;
                if (t < 2.5 / d1) return n1 * (t -= 2.25f / d1) * t + 0.9375f;
                return n1 * (t -= 2.625f / d1) * t + 0.984375f;
            }

            /// <summary>
            /// Reflects EaseOutBounce in both axes, so the bounces come at the start.
            /// </summary>
            public static float EaseInBounce(float t)
            {
                return 1 - EaseOutBounce(1 - t);
            }

            public static float EaseInOutBounce(float t)
            {
                return t < 0.5f 
                    ? (1 - EaseOutBounce(1 - 2 * t)) / 2 
                    : (1 + EaseOutBounce(2 * t - 1)) / 2;
            }

            // Exponential
            public static float EaseOutExponential(float t)
            {
                // At t = 1 the formula stops near 0.999 (1 - 2^-10), so values near 1 are snapped
                // to 1.
                return Mathf.Approximately(t, 1) ? 1 : 1 - Mathf.Pow(2, -10 * t);
            }

            /// <summary>
            /// At t = 0 the formula gives 2^-10, so that case returns exactly 0.
            /// </summary>
            public static float EaseInExponential(float t)
            {
                return t == 0 ? 0 : Mathf.Pow(2, 10 * t - 10);
            }

            /// <summary>
            /// Joins half-height in and out curves; both branches give 0.5 at t = 0.5 (2^0 / 2 and
            /// (2 - 2^0) / 2).
            /// </summary>
            public static float EaseInOutExponential(float t)
            {
                return t == 0
                    ? 0
                    : Mathf.Approximately(t, 1)
                    ? 1
                    : t < 0.5f
                    ? Mathf.Pow(2, 20 * t - 10) / 2
                    : (2 - Mathf.Pow(2, -20 * t + 10)) / 2;
            }

            /// <summary>
            /// Plain quadratic ease-in; the Obsolete attribute makes the compiler warn wherever it
            /// is used.
            /// </summary>
            [Obsolete("This is not good.")]
            public static float EaseIn(float t)
            {
                return t * t;
            }
        }
    }
}
