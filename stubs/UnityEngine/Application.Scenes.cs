// Stand-in for UnityEngine's Application, scene loading part (the Unity engine is not rebuilt here): a scene is made by the HeadlessEngine.SceneLoaded hook.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Application
    {
        private static string loadedLevelNameValue = "";
        private static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();

        public static string loadedLevelName
        {
            get { return loadedLevelNameValue; }
        }

        // Loads at the start of the next frame: every object not kept by DontDestroyOnLoad is destroyed first.
        public static void LoadLevel(string name)
        {
            QueueLoad(name, false);
        }

        // Done at the start of the next frame.
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return QueueLoad(levelName, false);
        }

        // Adds the scene's objects to those there are, at the start of the next frame.
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            return QueueLoad(levelName, true);
        }

        private static AsyncOperation QueueLoad(string levelName, bool additive)
        {
            AsyncOperation operation = new AsyncOperation();
            operation.sceneName = levelName;
            operation.additive = additive;
            pendingLoads.Add(operation);
            return operation;
        }

        internal static void RunPendingLoads()
        {
            AsyncOperation[] loads = pendingLoads.ToArray();
            pendingLoads.Clear();
            foreach (AsyncOperation operation in loads)
            {
                if (!operation.additive)
                {
                    HeadlessEngine.DestroySceneObjects();
                    loadedLevelNameValue = operation.sceneName;
                }
                operation.Complete();
                HeadlessEngine.RaiseSceneLoaded(operation.sceneName);
            }
        }

        internal static void ResetScenes()
        {
            pendingLoads.Clear();
            loadedLevelNameValue = "";
        }
    }
}
