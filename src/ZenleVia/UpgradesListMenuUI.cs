/*
 * Builds a read-only catalogue. At Start it clears the scroll content's placeholder children and
 * adds one card per upgrade in the collection, showing its icon, name and description.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ZenleVia
{
	public class UpgradesListMenuUI : MenuUI
	{
		[Space]
		[SerializeField] private UpgradeCollectionSO allUpgrades;

		[SerializeField] private GameObject upgradeButtonPrefab;
		[SerializeField] private Transform scrollRectContent;

		private void Start()
		{
			for (int i = 0; i < scrollRectContent.childCount; i++)
				Destroy(scrollRectContent.GetChild(i).gameObject);

			foreach (UpgradeSO upgrade in allUpgrades.Upgrades)
			{
				GameObject newUpgradeButton = Instantiate(upgradeButtonPrefab, scrollRectContent);
				Button button = newUpgradeButton.GetComponentInChildren<Button>();

				UpgradeButtonProperties properties = newUpgradeButton.GetComponent<UpgradeButtonProperties>();
				properties.UpgradeIcon.sprite = upgrade.Icon;
				properties.UpgradeNameText.text = upgrade.UpgradeName;
				properties.UpgradeDescriptionText.text = upgrade.GetDescription();

				// Buttons are disabled so cards cannot be clicked. ColorBlock is a struct, so it
				// is copied, its disabled tint set to white to keep cards from greying, and
				// assigned back.
				button.interactable = false;
				ColorBlock colors = button.colors;
				colors.disabledColor = Color.white;
				button.colors = colors;
			}
		}
	}
}
