/*
 * Asset holding an inspector-set array of resource assets. Resources returns that same array, not
 * a copy.
 */
using UnityEngine;

namespace ZenleVia
{
    [CreateAssetMenu(menuName = "Gameplay/Resources/Resource Collection", fileName = "new ResourceCollection")]
    public class ResourceCollectionSO : ScriptableObject
    {
        [SerializeField] private ResourceSO[] resources;
        public ResourceSO[] Resources => resources;
    }
}
