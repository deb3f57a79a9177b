namespace ZenleVia
{
    using UnityEngine;

    internal static class GameTickerUtilities
    {
        public static float GetSecondsFromTicks(int ticks)
        {
            // GameTicker runs 30 ticks per second, so 90 ticks is 3 seconds.
            return (float)ticks / GameTicker.TICKS_PER_SECOND;
        }

        public static float GetMinutesFromTicks(int ticks)
        {
            float seconds = GetSecondsFromTicks(ticks);
            // For example, 1800 ticks is 60 seconds, which is 1 minute.
            return seconds / 60f;
        }
    }
}
