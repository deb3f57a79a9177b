// Engine stand-in: a handle to a loaded scene.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly SceneRecord record;

        internal Scene(int buildIndex, string name, SceneRecord record)
        {
            this.buildIndex = buildIndex;
            this.name = name;
            this.record = record;
        }

        public int buildIndex { get; }

        public string name { get; }

        public GameObject[] GetRootGameObjects()
        {
            SceneRecord owner = record;
            return EngineHost.allObjects.Where(go => !go.destroyed && go.transform.parent == null && go.ownScene == owner).ToArray();
        }
    }
}
