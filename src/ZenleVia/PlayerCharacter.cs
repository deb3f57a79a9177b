/*
 * Tracks player XP and level. Gains fill toward XpCap, and reaching the cap raises the level,
 * resets XP to zero and sets a larger cap.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ZenleVia
{
    public class PlayerCharacter : Character
    {
        public int Level { get; private set; } = 1;
        public float XpCap { get; private set; } = 100;

        public float CurrentXp { get; private set; }

        public static event UnityAction<int> OnLevelUp;
        public static event UnityAction<float, float> GainedXp;

        [ConsoleCommand("Player.AddXp")]
        public void AddXp(float xpAmount)
        {
            xpAmount = Mathf.Abs(xpAmount);

            var previousXp = CurrentXp;
            // XP beyond the cap is discarded. At 90 of 100, adding 30 fills to 100 and levels up,
            // and GainedXp then reports (90, 0).
            CurrentXp = Mathf.Min(xpAmount + CurrentXp, XpCap);

            if (CurrentXp >= XpCap)
            {
                XpMaxed();
            }

            GainedXp?.Invoke(previousXp, CurrentXp);
        }

        private void XpMaxed()
        {
            XpCap = CalculateNextXpCap();
            CurrentXp = 0;
            Level++;

            OnLevelUp?.Invoke(Level);
            AudioManager.Instance.Play("PlayerLevelUp");
        }

        private float CalculateNextXpCap()
        {
            // Uses the level before the increment: level 1 gives 50 + 20 = 70, and level 12 gives
            // 1000 × 1.15² ≈ 1322.5.
            if (Level <= 10)
            {
                return 50 + Mathf.Pow(Level, 2) * 20;
            }
            else
            {
                return 1000 * Mathf.Pow(1.15f, Level - 10);
            }
        }
    }
}
