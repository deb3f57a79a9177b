// Engine stand-in: Instantiate's copy of an object tree, component or asset.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool placeInWorld, (Vector3 position, Quaternion rotation)? place)
        {
            if (original is ScriptableObject asset)
            {
                ScriptableObject copy = ScriptableObject.CreateInstance(asset.GetType());
                SerializedData.CopyFields(asset, copy, new Dictionary<Object, Object>());
                copy.name = asset.name + "(Clone)";
                return copy;
            }

            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = Shell(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
            {
                SerializedData.CopyFields(pair.Key, pair.Value, map);
            }

            root.name = source.name + "(Clone)";
            root.ownScene = EngineHost.SceneForNewObject;
            // placeInWorld is never read in this stub, unlike Unity's Instantiate, which uses it
            // to choose whether the original's position is kept in world space or taken relative
            // to the new parent.
            if (parent != null)
            {
                root.transform.Attach(parent);
            }

            if (place.HasValue)
            {
                root.transform.SetPositionAndRotation(place.Value.position, place.Value.rotation);
            }

            if (!EngineHost.Building && root.IsLive)
            {
                EngineHost.RefreshTree(root);
            }

            return map[original];
        }

        private static GameObject Shell(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new System.Type[0]);
            copy.tag = source.tag;
            copy.SetActiveSilently(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetLocalPositionAndRotation(source.transform.localPosition, source.transform.localRotation);
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component componentCopy = copy.AddComponentInternal(component.GetType());
                if (component is Behaviour behaviour)
                {
                    ((Behaviour)componentCopy).SetEnabledSilently(behaviour.enabled);
                }

                map[component] = componentCopy;
            }

            foreach (Transform child in source.transform)
            {
                Shell(child.gameObject, map).transform.Attach(copy.transform);
            }

            return copy;
        }
    }
}
