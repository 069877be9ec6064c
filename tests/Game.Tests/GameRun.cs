// A game run for a test: its own folders for the persistent data and the Kii service (set before the engine
// reads them), removed afterwards with everything the engine held.
using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
    public sealed class GameRun : IDisposable
    {
        private static readonly string[] Settings = { "UNITY_PERSISTENT_DATA_PATH", "KII_STORE_DIR" };

        private readonly string folder;
        private readonly string[] saved = new string[Settings.Length];

        public GameRun()
        {
            folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            for (int i = 0; i < Settings.Length; i++)
            {
                saved[i] = Environment.GetEnvironmentVariable(Settings[i]);
                string path = Path.Combine(folder, Settings[i].ToLowerInvariant());
                Directory.CreateDirectory(path);
                Environment.SetEnvironmentVariable(Settings[i], path);
            }
        }

        public void Dispose()
        {
            HeadlessEngine.Reset();
            for (int i = 0; i < Settings.Length; i++)
            {
                Environment.SetEnvironmentVariable(Settings[i], saved[i]);
            }
            Directory.Delete(folder, true);
        }
    }
}
