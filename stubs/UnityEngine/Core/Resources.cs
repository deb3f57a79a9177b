// Engine stand-in: loads an asset from a JSON file of its saved fields under Resources/ beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (loaded.TryGetValue(path, out Object asset))
            {
                return asset as T;
            }

            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            // Any type other than a ScriptableObject gives null in this stub, while Unity also
            // loads prefabs, textures and other assets.
            if (!File.Exists(file) || !typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                return null;
            }

            ScriptableObject created = ScriptableObject.CreateInstance(typeof(T));
            created.name = Path.GetFileName(path);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), created);
            loaded[path] = created;
            return (T)(Object)created;
        }

        internal static void ResetState()
        {
            loaded.Clear();
        }
    }
}
