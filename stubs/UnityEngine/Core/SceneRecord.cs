// Engine stand-in: the engine's record of a loaded scene, the DontDestroyOnLoad scene, or the prefab assets.
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal class SceneRecord
    {
        internal SceneRecord(int buildIndex, string name, bool isAsset = false)
        {
            handle = new Scene(buildIndex, name, this);
            this.isAsset = isAsset;
        }

        internal Scene handle { get; }

        internal bool isAsset { get; }
    }
}
