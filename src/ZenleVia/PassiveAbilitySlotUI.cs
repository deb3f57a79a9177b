/*
 * Ability reads the inherited ability as PassiveAbilitySO, and is null for other types.
 */
using UnityEngine;

namespace ZenleVia
{
	public class PassiveAbilitySlotUI : AbilitySlotUI
	{
		private PassiveAbilitySO Ability => ability as PassiveAbilitySO;
	}
}
