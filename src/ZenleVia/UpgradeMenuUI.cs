/*
 * Lets the player pick one upgrade from a set and confirm it. Show disables Confirm, and
 * SetUpgrades adds one button per upgrade. Clicking a button disables it to mark the pick,
 * re-enables the rest and enables Confirm, which raises UpgradeConfirmed with that upgrade. Hide
 * destroys all buttons; each SetUpgrades call adds to whatever buttons are present.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ZenleVia
{
	public class UpgradeMenuUI : MenuUI
	{
		[SerializeField] private Transform buttonParent;
		[SerializeField] private Button confirmButton;

		[SerializeField] private GameObject upgradeButtonPrefab;

		public event UnityEngine.Events.UnityAction<UpgradeSO> UpgradeConfirmed;

		private readonly Dictionary<Button, UpgradeSO> upgradeButtons = new ();
		/// <summary>
		/// Not cleared on Hide, but Confirm stays disabled after Show until a new pick replaces it.
		/// </summary>
		private UpgradeSO selectedUpgrade;

		public override void Initialize()
        {
            base.Initialize();

			confirmButton.onClick.AddListener(ConfirmUpgrade);
        }

		public override void Show()
		{
			base.Show();
			confirmButton.interactable = false;
		}

		public override void Hide()
		{
			base.Hide();
			ClearButtons();
		}

		private void SelectUpgrade(Button button, UpgradeSO upgradeSO)
		{
			foreach (var upgradeButton in upgradeButtons.Keys)
			{
				upgradeButton.interactable = true;
			}

			button.interactable = false;
			confirmButton.interactable = true;

			selectedUpgrade = upgradeSO;
		}

		private void ConfirmUpgrade()
		{
			UpgradeConfirmed?.Invoke(selectedUpgrade);
		}

		public void SetUpgrades(UpgradeSO[] upgrades)
		{
			foreach (var upgrade in upgrades)
			{
				CreateUpgradeButton(upgrade);
			}
		}

		private void ClearButtons()
		{
			// Guards against a destroyed component, which Unity's == reports as null.
			if (this == null) return;

			// Keys are copied to an array because removing entries while enumerating the live key
			// collection would throw.
			foreach (var upgradeButton in upgradeButtons.Keys.ToArray())
			{
				upgradeButtons.Remove(upgradeButton);
				upgradeButton.onClick.RemoveAllListeners();
				Destroy(upgradeButton);
			}
			upgradeButtons.Clear();

			// Destroy is deferred to frame end, so childCount stays fixed and every child is
			// reached.
			for (int i = 0; i < buttonParent.childCount; i++)
				Destroy(buttonParent.GetChild(i).gameObject);
		}

		private void CreateUpgradeButton(UpgradeSO upgrade)
		{
			GameObject newUpgradeButton = Instantiate(upgradeButtonPrefab, buttonParent);
			Button button = newUpgradeButton.GetComponentInChildren<Button>();

			UpgradeButtonProperties properties = newUpgradeButton.GetComponent<UpgradeButtonProperties>();
			properties.UpgradeIcon.sprite = upgrade.Icon;
			properties.UpgradeNameText.text = upgrade.UpgradeName;
			properties.UpgradeDescriptionText.text = upgrade.GetDescription();

			button.onClick.AddListener(() =>
			{
				SelectUpgrade(button, upgrade);
			});

			upgradeButtons.Add(button, upgrade);
		}
	}
}
