/*
 * Holds Inspector-assigned references to an upgrade button's icon and its name and description
 * texts, readable by other code but set only through serialization.
 */
namespace ZenleVia
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class UpgradeButtonProperties : MonoBehaviour
    {
        [field: SerializeField]
        public Image UpgradeIcon { get; private set; } = null;

        [field: SerializeField]
        public TMP_Text UpgradeNameText { get; private set; } = null;

        [field: SerializeField]
        public TMP_Text UpgradeDescriptionText { get; private set; } = null;
    }
}
