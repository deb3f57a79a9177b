/*
 * Shows the upgrade choices: SetUpgrades replaces the container's buttons with one per given
 * upgrade, and selecting a button raises UpgradeConfirmed with that button's upgrade.
 */
using UnityEngine;
using UnityEngine.Events;
using ZenleVia;

public class UpgradeMenuUI : MenuUI
{
    [SerializeField] private GameObject container;
    [SerializeField] private UpgradeButton upgradeButtonPrefab;

    public UnityAction<UpgradeSO> UpgradeConfirmed { get; set; }

    public override void Initialize()
    {
        foreach (Transform child in container.transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void SetUpgrades(params UpgradeSO[] upgrades)
    {
        foreach (Transform child in container.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (var upgrade in upgrades)
        {
            var button = Instantiate(upgradeButtonPrefab, container.transform);
            button.SelectedUpgrade = upgrade;
            // Each iteration's foreach variable is captured separately, so every button reports
            // its own upgrade.
            button.OnUpgradeButtonSelected += () => UpgradeConfirmed?.Invoke(upgrade);
        }
    }
}
