/*
 * Base asset for an upgrade: display name, icon and description text, a minimum level and an
 * optional prerequisite, plus flags for recurring and for replacing the prerequisite. Subclasses
 * fill DescriptionModifiers in PopulateDescriptionMods with placeholder-to-value pairs, which
 * GetDescription substitutes into the stored text. The setters overwrite the serialized fields
 * with the values as given.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenleVia
{
    [CreateAssetMenu(menuName = "Gameplay/Upgrade", fileName = "new Upgrade")]
    public abstract class UpgradeSO : ScriptableObject
    {
        [Header("Settings")]
        [SerializeField] private string upgradeName = "new Upgrade";
        [SerializeField] private Sprite icon;
        [SerializeField, TextArea(2, 5)] protected string description = "new Upgrade Description";
        [SerializeField] private bool recurring;
        [SerializeField] private bool replacePrerequisite;

        [Header("Requirements")] [SerializeField]
        private int minLevel = 1;
        [SerializeField] private UpgradeSO prerequisite;

        protected abstract Dictionary<string, object> DescriptionModifiers { get; set; }

        public string UpgradeName => upgradeName;

        protected abstract void PopulateDescriptionMods();

        public virtual string GetDescription()
        {
            PopulateDescriptionMods();
            string simplifiedDescription = description;

            foreach (KeyValuePair<string, object> pair in DescriptionModifiers)
            {
                string key = pair.Key;
                object value = pair.Value;

                // Every occurrence of each key is replaced, in dictionary order. For example, the
                // text "Deals {dmg} damage" with {dmg} mapped to 25 becomes "Deals 25 damage"; a
                // value that contains a later key is replaced again.
                simplifiedDescription = simplifiedDescription.Replace(key, value.ToString());
            }

            return simplifiedDescription;
        }

        /// <summary>
        /// Inspector context-menu helper that appends every key to the description with no
        /// separator, so keys {a} and {b} add "{a}{b}"; running it twice appends them twice.
        /// </summary>
        [ContextMenu("Add Description Modifiers")]
        private void AddDescriptionModifiers()
        {
            PopulateDescriptionMods();

            foreach (KeyValuePair<string, object> pair in DescriptionModifiers)
                description += pair.Key;
        }

        public Sprite Icon => icon;
        public bool Recurring => recurring;
        /// <summary>
        /// True only when the flag is set and a prerequisite is assigned, which PlayerStatUpgrades
        /// relies on before removing the prerequisite.
        /// </summary>
        public bool ReplacePrerequisite => replacePrerequisite && prerequisite != null;
        public int MinLevel => minLevel;

        public UpgradeSO Prerequisite => prerequisite;

        public virtual void ApplyUpgrade()
        {
        }

        public virtual void RemoveUpgrade()
        {
        }

        public string GetRawDescription()
        {
            return description;
        }

        public void SetName(string newName)
        {
            upgradeName = newName;
        }

        public void SetDescription(string newDescription)
        {
            description = newDescription;
        }

        public void SetIcon(Sprite newIcon)
        {
            icon = newIcon;
        }

        public void SetRecurring(bool isRecurring)
        {
            recurring = isRecurring;
        }

        public void SetReplacePrerequisite(bool shouldReplacePrerequisite)
        {
            replacePrerequisite = shouldReplacePrerequisite;
        }

        public void SetMinLevel(int newMinLevel)
        {
            minLevel = newMinLevel;
        }

        public void SetPrerequisite(UpgradeSO newPrerequisite)
        {
            prerequisite = newPrerequisite;
        }
    }
}
