// Engine stand-in: a scene load in progress; it stops at 0.9 until activation is allowed.
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal readonly int buildIndex;
        internal readonly LoadSceneMode mode;
        internal bool immediate;

        internal AsyncOperation(int buildIndex, LoadSceneMode mode)
        {
            this.buildIndex = buildIndex;
            this.mode = mode;
            allowSceneActivation = true;
        }

        public float progress { get; internal set; }

        public bool isDone { get; internal set; }

        public bool allowSceneActivation { get; set; }
    }
}
