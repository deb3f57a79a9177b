/*
 * Upgrade asset tied to one ability; it builds its description placeholder values from that
 * ability's type. Damage active abilities fill [ATK] and [KNB], and fill [STA] only when a status
 * effect applies. Damage passive abilities always fill [ATK] and [STA], and any other ability gets
 * an empty map.
 */
using AYellowpaper.SerializedCollections;
using System.Collections.Generic;
using UnityEngine;

namespace ZenleVia
{
    [CreateAssetMenu(menuName = "Gameplay/Ability Upgrade", fileName = "new Ability Upgrade")]
    public class AbilityUpgradeSO : UpgradeSO
    {
        public AbilitySO Ability => ability;
        protected override Dictionary<string, object> DescriptionModifiers { get; set; }

        [SerializeField] private AbilitySO ability;

        protected override void PopulateDescriptionMods()
        {
            // Type patterns never match null, so an unset ability also falls to the empty default.
            switch (ability)
            {
                case DamageActiveAbilitySO actAbt:
                    {
                        PopulateDamageActive(actAbt);
                        break;
                    }
                case DamagePassiveAbilitySO pasAbt:
                    {
                        PopulateDamagePassive(pasAbt);
                        break;
                    }
                default:
                {
                    DescriptionModifiers = new Dictionary<string, object>();
                    break;
                }
            }
        }

        private void PopulateDamageActive(DamageActiveAbilitySO abt)
        {
            DescriptionModifiers = new Dictionary<string, object>()
            {
                { "[ATK]", $"Damage: {abt.BaseDamage}" },
                { "[KNB]", $"Knockback: {abt.KnockbackStrength}" },
                { "[STA]", "" },
            };

            // For damage active abilities [STA] stays as an empty string rather than being
            // removed, so the key is always present.
            if(abt.ShouldApplyStatusEffect)
            {
                DescriptionModifiers["[STA]"] = "Status Effect: " + abt.StatusEffectName;
            }
        }

        private void PopulateDamagePassive(DamagePassiveAbilitySO abt)
        {
            DescriptionModifiers = new Dictionary<string,  object>()
            {
                {"[ATK]", $"Damage: {abt.BaseDamage}" },
                {"[STA]", "Status Effect: " + abt.StatusEffectName }
            };
        }

        /// <summary>
        /// Changing the ability does not rebuild the map; that happens only when
        /// PopulateDescriptionMods runs again.
        /// </summary>
        public void SetAbility(AbilitySO newAbility)
        {
            ability = newAbility;
        }
    }
}
