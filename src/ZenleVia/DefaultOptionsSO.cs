/*
 * Asset holding starting values for the volumes, the resource percentage display and damage
 * popups, exposed read-only through properties.
 */
using UnityEngine;

namespace ZenleVia
{
    [CreateAssetMenu(menuName = "DefaultOptions", fileName = "new DefaultOptions")]
    public class DefaultOptionsSO : ScriptableObject
    {
        /// <summary>
        /// The volumes are plain floats with no clamping in this asset.
        /// </summary>
        [SerializeField] private float mainVolume = 1.0f;
        [SerializeField] private float musicVolume = 1.0f;
        [SerializeField] private float sfxVolume = 1.0f;
        [SerializeField] private bool resourcePercentages = true;
        [SerializeField] private bool damagePopupsEnabled = false;

        public float MainVolume => mainVolume;
        public float MusicVolume => musicVolume;
        public float SfxVolume => sfxVolume;
        public bool DamagePopupsEnabled => damagePopupsEnabled;
        public bool ResourcePercentages => resourcePercentages;
    }
}
