/*
 * Drives one active ability slot. On setup it slides the icon into place and labels it with its
 * number and key, and while enabled it listens to the ability's cooldown and resource events. A
 * started cooldown drains the overlay fill from full to empty over the cooldown's length and then
 * rotates the icon. A resource change fades the icon between the enabled and disabled tints,
 * depending on whether the new value covers the cost. The animations are tied to the destroy
 * cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ZenleVia
{
    public class ActiveAbilitySlotUI : AbilitySlotUI
    {
        [SerializeField] private Image abilityIconCooldownOverlay;
        [SerializeField] private TMP_Text resourceBarText;
        [SerializeField] private TMP_Text keyText;

        private CancellationToken cancellationToken;

        /// <summary>
        /// This is null when the stored ability is not an ActiveAbilitySO; SetAbility(AbilitySO,
        /// int) throws before storing such an ability.
        /// </summary>
        private ActiveAbilitySO Ability => ability as ActiveAbilitySO;

        protected override void Setup()
        {
            base.Setup();

            // destroyCancellationToken is cancelled when this component is destroyed, which ends
            // running lerps that write to the icon.
            cancellationToken = destroyCancellationToken;

            if (ability == null)
                return;

            // Slides the icon from 30 units above its resting local position down to it over half
            // a second.
            InterpolationUtilities.LerpVector3Async(new Vector3(0, 30), Vector3.zero, 0.5f, (lerpedVector) => { abilityIcon.transform.localPosition = lerpedVector; }, InterpolationUtilities.EasingMethods.EaseInOutBack, cancellationToken);

            // These subscriptions are undone in OnDisable and made again in OnEnable, which also
            // makes them for a slot that is set up while inactive.
            if (!isActiveAndEnabled)
                return;

            Ability.CooldownStarted += HandleAbilityCooldownStarted;
            Ability.Resource.OnValueChanged += HandleResourceValueChanged;
        }

        private void OnEnable()
        {
            // OnEnable also runs inside Instantiate, before SetAbility has stored an ability, so
            // it must skip subscribing at that point.
            if (ability == null)
                return;

            Ability.CooldownStarted += HandleAbilityCooldownStarted;
            Ability.Resource.OnValueChanged += HandleResourceValueChanged;
        }

        private void OnDisable()
        {
            if (ability == null)
                return;

            Ability.CooldownStarted -= HandleAbilityCooldownStarted;
            Ability.Resource.OnValueChanged -= HandleResourceValueChanged;
        }

        private async void HandleAbilityCooldownStarted(int cooldownTicks)
        {
            // The overlay fill runs from 1 to 0 over the cooldown converted from ticks to seconds.
            // The 0.25 second rotation through the -10 and 10 degree z tilts and identity starts
            // only after that lerp finishes.
            float duration = GameTickerUtilities.GetSecondsFromTicks(cooldownTicks);
            await InterpolationUtilities.LerpFloatAsync(1, 0, duration, SetCooldownFillAmount, destroyCancellationToken);
            await InterpolationUtilities.LerpQuaternionAsync(Quaternion.Euler(0, 0, -10), Quaternion.Euler(0, 0, 10), Quaternion.identity, 0.25f, (rotation) => { abilityIcon.transform.localRotation = rotation; }, InterpolationUtilities.EasingMethods.EaseInBack, cancellationToken);
        }

        private void HandleResourceValueChanged(float oldValue, float newValue)
        {
            // Example: with a cost of 20, a new value of 15 fades to disabledColor and 25 fades to
            // enabledColor. The fade starts from the icon's current tint.
            bool enoughResource = newValue >= Ability.ResourceCost;
            Color oldColor = abilityIcon.color;
            Color newColor = enoughResource ? enabledColor : disabledColor;

            InterpolationUtilities.LerpColorAsync(oldColor, newColor, 0.25f, (lerpedColor) => { abilityIcon.color = lerpedColor; }, destroyCancellationToken);
        }

        private void SetCooldownFillAmount(float fillAmount)
        {
            abilityIconCooldownOverlay.fillAmount = fillAmount;
        }

        public override void SetAbility(AbilitySO ability)
        {
            //DO NOT USE. YOU MUST USE SetAbility(ActiveAbilitySO, int) TO INSTANTIATE THIS SLOT UI
        }
        /// <summary>
        /// abilityIndex must be 0 to 4 because the label looks up index + 1 in the key table. For
        /// example, 0 gives "1 / Q" and 4 gives "5 / G", while any other index throws
        /// KeyNotFoundException.
        /// </summary>
        public void SetAbility(AbilitySO ability, int abilityIndex)
        {
            if (ability is not ActiveAbilitySO)
                throw new ArgumentException($"Ability must be of base type {typeof(ActiveAbilitySO)}!");

            base.SetAbility(ability);
            SetCooldownFillAmount(0);

            Dictionary<int, char> keyIndex = new()
            {
                { 1, 'Q' },
                { 2, 'E' },
                { 3, 'R' },
                { 4, 'F' },
                { 5, 'G' }
            };

            keyText.text = $"{abilityIndex + 1} / {keyIndex[abilityIndex + 1]}";
        }
    }
}
