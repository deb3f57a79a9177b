/*
 * Asset describing one resource pool: its display data, a maximum and a runtime current value.
 * Every change path records the old value, updates CurrentValue, and raises OnValueChanged with
 * the old and new values only when Mathf.Approximately sees a real change. Withdrawing clamps at 0
 * and adding clamps at MaxValue, while the set methods write directly.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace ZenleVia
{
    [CreateAssetMenu(menuName = "Gameplay/Resources/Resource", fileName = "new Resource")]
    public class ResourceSO : ScriptableObject
    {
        [Header("Settings")]
        [SerializeField] private string name;
        [SerializeField] private Color color = Color.white;
        [SerializeField] private Sprite icon;
        [SerializeField] private float maxValue = 100;

        /// <summary>
        /// Returns the serialized name field, which hides the inherited Object.name.
        /// </summary>
        public string Name => name;
        public Color Color => color;
        public Sprite Icon => icon;
        public float MaxValue => maxValue;
        /// <summary>
        /// This value is not serialized, so each loaded instance starts at 0 until something sets
        /// it.
        /// </summary>
        public float CurrentValue { get; protected set; }

        public event Action<float, float> OnValueChanged;

        //Withdrawing
        //--------------------

        /// <summary>
        /// Attempt to withdraw X amount from the resource.
        /// </summary>
        /// <param name="amountToWithdraw"></param>
        /// <returns>False if not enough resources. Resources do not update</returns>
        public bool TryWithdrawResource(float amountToWithdraw)
        {
            // The sign is dropped, so -5 and 5 both withdraw 5. Example: at 10, withdrawing 15
            // returns false and leaves 10, while withdrawing 10 succeeds and leaves 0.
            amountToWithdraw = Mathf.Abs(amountToWithdraw);

            if (CurrentValue - amountToWithdraw < 0)
                return false;

            WithdrawResources(amountToWithdraw);
            return true;
        }
        public void WithdrawResources(float amountToWithdraw)
        {
            // Non-positive amounts do nothing. An amount larger than the current value clamps the
            // result to 0 instead of failing.
            if (amountToWithdraw <= 0)
                return;

            float oldValue = CurrentValue;
            CurrentValue = Mathf.Max(CurrentValue - amountToWithdraw, 0);

            // No event is raised when nothing moved, for example when withdrawing from a pool
            // already at 0.
            if (Mathf.Approximately(oldValue, CurrentValue))
                return;

            OnValueChanged?.Invoke(oldValue, CurrentValue);
        }

        //Adding
        //-----------------------
        public virtual void AddResources(float amountToAdd)
        {
            if (amountToAdd <= 0)
                return;

            float oldValue = CurrentValue;
            // Example: at 90 of 100, adding 25 yields 100 and reports (90, 100).
            CurrentValue = Mathf.Min(CurrentValue + amountToAdd, MaxValue);


            if (Mathf.Approximately(oldValue, CurrentValue))
                return;

            OnValueChanged?.Invoke(oldValue, CurrentValue);
        }

        //Setting value
        //------------------------
        public void SetResources(float newResources)
        {
            float oldValue = CurrentValue;
            // The value is written as given, with no clamping to 0 or MaxValue.
            CurrentValue = newResources;

            if (Mathf.Approximately(oldValue, CurrentValue))
                return;

            OnValueChanged?.Invoke(oldValue, CurrentValue);
        }
        public void SetResourcesMax()
        {
            float oldValue = CurrentValue;
            CurrentValue = maxValue;

            if (Mathf.Approximately(oldValue, CurrentValue))
                return;

            OnValueChanged?.Invoke(oldValue, CurrentValue);
        }
        public void SetResourcesMin()
        {
            float oldValue = CurrentValue;
            CurrentValue = 0;

            if (Mathf.Approximately(oldValue, CurrentValue))
                return;

            OnValueChanged?.Invoke(oldValue, CurrentValue);
        }

        //Setting max value
        //-----------------------------
        public void SetMaxValue(float newMax)
        {
            // CurrentValue is left as is and no event is raised, so the current value can stay
            // above a lowered maximum.
            maxValue = newMax;
        }
    }
}
