/*
 * Base for ability slot widgets: SetAbility stores the ability, shows its icon, and then calls
 * Setup, the hook that subclasses override to do their own wiring.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZenleVia
{
    public abstract class AbilitySlotUI : NSMonoBehaviour
    {
        [Header("Settings")]
        [SerializeField] protected Image abilityIcon;

        [Header("Color Settings")]
        [SerializeField] protected Color enabledColor = Color.white;
        [SerializeField] protected Color disabledColor = new Color(0.5f, 0.5f, 0.5f);

        protected AbilitySO ability;

        public virtual void SetAbility(AbilitySO ability)
        {
            this.ability = ability;
            abilityIcon.sprite = ability.Icon;

            Setup();
        }

        protected virtual void Setup() { }
    }
}
