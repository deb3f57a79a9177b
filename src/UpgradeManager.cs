/*
 * Offers upgrades on each player level-up and applies the chosen one. Starting upgrades are
 * applied in Start. On level-up it picks up to maxUpgradeCount random eligible upgrades, fills the
 * upgrade menu and switches the game to the Upgrade state. Confirming applies the upgrade, resumes
 * gameplay, then handles one level-up that arrived while the menu was open.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;
using ZenleVia;

public class UpgradeManager : NSMonoBehaviour
{
    [SerializeField] private int maxUpgradeCount = 3;
    [SerializeField] private UpgradeCollectionSO startingUpgrades;
    [FormerlySerializedAs("upgrades")] [SerializeField] private UpgradeCollectionSO allUpgrades;
    private readonly List<UpgradeSO> earnedUpgrades = new List<UpgradeSO>();
    private List<UpgradeSO> availableUpgrades;

    private PlayerCharacter player;
    private ZenleVia.UpgradeMenuUI upgradeMenu;
    private bool MenuIsOpen => upgradeMenu.IsOpen;

    public static event UnityAction<UpgradeSO> UpgradeEarned;

    private Queue<int>levelUpQueue = new Queue<int>();

    private void OnEnable()
    {
        upgradeMenu = UIMenuManager.GetMenu<ZenleVia.UpgradeMenuUI>();
        upgradeMenu.UpgradeConfirmed += HandleUpgradeConfirmed;
        // Reading Player here relies on GameManager's earlier execution order having set Instance.
        player = GameManager.Instance.Player;

        PlayerCharacter.OnLevelUp += HandlePlayerLevelUp;
    }

    private void OnDisable()
    {
        PlayerCharacter.OnLevelUp -= HandlePlayerLevelUp;
        upgradeMenu.UpgradeConfirmed -= HandleUpgradeConfirmed;
    }

    private void Start()
    {
        availableUpgrades = new List<UpgradeSO>(allUpgrades.Upgrades);

        foreach (var upgrade in startingUpgrades.Upgrades)
        {
            AddUpgrade(upgrade);
        }
    }


    private void HandlePlayerLevelUp(int newLevel)
    {
        // With nothing left to offer, the level-up is dropped, not queued.
        if (availableUpgrades.Count == 0)
        {
            return;
        }

        if(MenuIsOpen)
        {
            levelUpQueue.Enqueue(newLevel);
            Debug.Log("ENQUEUED");
            return;
        }

        List<UpgradeSO> upgrades = new List<UpgradeSO>();

        // Eligible means MinLevel is at most the new level and any prerequisite is already earned.
        List<UpgradeSO> upgradesWithinLevel = availableUpgrades.Where(upgrade => upgrade.MinLevel <= newLevel && IsPrerequisiteEarned(upgrade)).ToList();
        if (upgradesWithinLevel.Count == 0)
        {
            return;
        }

        // Random sort keys shuffle the list, then at most maxUpgradeCount are kept: 5 eligible
        // with the default 3 gives 3 distinct picks, and 2 eligible gives both.
        upgradesWithinLevel = upgradesWithinLevel.OrderBy(_ => Random.value).Take(maxUpgradeCount).ToList();

        upgrades.AddRange(upgradesWithinLevel);

        upgradeMenu.SetUpgrades(upgrades.ToArray());
        GameManager.Instance.SwitchState(GameState.Upgrade);
    }

    private void AddUpgrade(UpgradeSO upgrade)
    {
        earnedUpgrades.Add(upgrade);
        upgrade.ApplyUpgrade();

        // Recurring upgrades stay available and can be offered and earned again.
        if (!upgrade.Recurring)
        {
            availableUpgrades.Remove(upgrade);
        }

        UpgradeEarned?.Invoke(upgrade);
    }

    private void HandleUpgradeConfirmed(UpgradeSO upgrade)
    {        
        AddUpgrade(upgrade);
        // Gameplay is set before the queued level is handled, so that offer runs after the menus
        // are hidden and may reopen the menu at once.
        GameManager.Instance.SwitchState(GameState.Gameplay);

        if(levelUpQueue.Count > 0)
        {
            HandlePlayerLevelUp(levelUpQueue.Dequeue());          
            Debug.Log("DEQUEUED");
        }
    }

    private bool IsPrerequisiteEarned(UpgradeSO upgrade)
    {
        return upgrade.Prerequisite == null || earnedUpgrades.Contains(upgrade.Prerequisite);
    }
}
