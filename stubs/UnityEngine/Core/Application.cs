// Engine stand-in: application paths (settable by the host, which Unity's are not) and quitting.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string persistentPath;
        private static string dataFolder;

        public static event Action quitting;

        public static bool isQuitting { get; private set; }

        public static string persistentDataPath
        {
            get => Folder(persistentPath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-data"));
            set => persistentPath = value;
        }

        public static string dataPath
        {
            // Here dataPath lies inside persistentDataPath and is created when read; Unity's is
            // the game's own data folder.
            get => Folder(dataFolder ??= Path.Combine(persistentDataPath, "Data"));
            set => dataFolder = value;
        }

        private static string Folder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }

        public static void Quit()
        {
            isQuitting = true;
            quitting?.Invoke();
        }

        internal static void ResetState()
        {
            isQuitting = false;
            quitting = null;
        }
    }
}
