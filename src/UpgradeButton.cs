/*
 * Turns a click on the required Button into OnUpgradeButtonSelected; the event is read at click
 * time, so later subscribers still hear it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ZenleVia;

[RequireComponent(typeof(Button))]
public class UpgradeButton : MonoBehaviour
{
    public UpgradeSO SelectedUpgrade { get; set; }

    public event UnityAction OnUpgradeButtonSelected;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => OnUpgradeButtonSelected?.Invoke());
    }
}
