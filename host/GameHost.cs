// The start of the game: does the engine's part (first scene, frame loop, the objects of scenes and prefab roots)
// and lets a caller act as a user (tap, type) and look at the screen. Used by Program and by the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Host
{
    public static class GameHost
    {
        public const string FirstScene = "SplashScene";

        // Roots of what the scenes and prefab roots brought (what the host made, and every instantiated clone).
        private static readonly List<GameObject> roots = new List<GameObject>();

        // Starts the game from its first scene, with nothing left of an earlier start in this process.
        public static void Start()
        {
            HeadlessEngine.Reset();
            GameStatics.Reset();
            roots.Clear();
            PrepareSettings();
            HeadlessEngine.AndroidActivity = new UnityPlayerActivity();
            HeadlessEngine.SceneLoaded += delegate (string sceneName)
            {
                SceneContents.MakeScene(sceneName);
            };
            HeadlessEngine.Instantiated += delegate (GameObject original, GameObject clone)
            {
                roots.Add(clone);
                SceneContents.FillPrefabRoot(original.name, clone);
            };
            // As the player starts the first scene of the build.
            Application.LoadLevel(FirstScene);
        }

        public static void Step(int frames)
        {
            HeadlessEngine.Run(frames);
        }

        // Steps until done() holds; false when maxFrames frames were not enough.
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            return HeadlessEngine.RunUntil(done, maxFrames);
        }

        // A tap on a widget, as NGUI's camera sends it.
        public static void Tap(GameObject widget)
        {
            if (!widget.activeInHierarchy)
            {
                throw new InvalidOperationException(PathOf(widget) + " is not shown");
            }
            // NGUI's camera reaches only colliders that are on (a page turns a button's off to lock it).
            foreach (Collider collider in widget.GetComponents<Collider>())
            {
                if (!collider.enabled)
                {
                    throw new InvalidOperationException(PathOf(widget) + " takes no taps");
                }
            }
            widget.SendMessage("OnClick");
        }

        // Types text into an input field (the widget may be the field or the label in it).
        public static void Type(GameObject widget, string text)
        {
            UIInput input = null;
            for (Transform t = widget.transform; t != null && input == null; t = t.parent)
            {
                UIInput[] found = t.gameObject.GetComponents<UIInput>();
                if (found.Length > 0)
                {
                    input = found[0];
                }
            }
            if (input == null)
            {
                throw new InvalidOperationException("No input field at " + PathOf(widget));
            }
            input.value = text;
        }

        // The live object at a path ("UIRoot/LoginButtons/NormalLoginButton", or a name, or a path's end), active or
        // not, or null. Unlike GameObject.Find it makes no placeholder.
        public static GameObject Find(string path)
        {
            roots.RemoveAll(delegate (GameObject root) { return root == null; });
            foreach (GameObject root in roots.ToArray())
            {
                if (root.transform.parent != null)
                {
                    continue;
                }
                GameObject found = FindBelow(root.transform, path.Trim('/').Split('/'));
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // Every live object at a path (or with a name), active or not.
        public static List<GameObject> FindAll(string path)
        {
            List<GameObject> found = new List<GameObject>();
            roots.RemoveAll(delegate (GameObject root) { return root == null; });
            foreach (GameObject root in roots.ToArray())
            {
                if (root.transform.parent == null)
                {
                    FindAllBelow(root.transform, path.Trim('/').Split('/'), found);
                }
            }
            return found;
        }

        // Find, or an exception naming the path.
        public static GameObject Get(string path)
        {
            GameObject found = Find(path);
            if (found == null)
            {
                throw new InvalidOperationException("Nothing at " + path);
            }
            return found;
        }

        public static bool IsShown(string path)
        {
            GameObject found = Find(path);
            return found != null && found.activeInHierarchy;
        }

        // What a screen shows: its active widgets, one line each, indented by depth (labels with their text,
        // objects that take taps marked [button], input fields [input]).
        public static string Describe(GameObject screen)
        {
            StringBuilder text = new StringBuilder();
            Describe(screen.transform, 0, text);
            return text.ToString();
        }

        public static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                path = t.gameObject.name + "/" + path;
            }
            return path;
        }

        private static void Describe(Transform t, int depth, StringBuilder text)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            string line = null;
            UILabel[] labels = t.gameObject.GetComponents<UILabel>();
            if (t.gameObject.GetComponents<UIInput>().Length > 0)
            {
                line = "[input] " + t.gameObject.name;
            }
            else if (labels.Length > 0 && !string.IsNullOrEmpty(labels[0].text))
            {
                line = t.gameObject.name + ": " + labels[0].text;
            }
            else if (t.gameObject.GetComponents<UIEventListener>().Length > 0 || t.gameObject.GetComponents<UIButton>().Length > 0)
            {
                line = "[button] " + t.gameObject.name;
            }
            int childDepth = depth;
            if (line != null)
            {
                text.Append(' ', 2 * depth).Append(line).Append('\n');
                childDepth = depth + 1;
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Describe(t.GetChild(i), childDepth, text);
            }
        }

        private static GameObject FindBelow(Transform t, string[] parts)
        {
            if (t.gameObject.name == parts[parts.Length - 1] && EndsWith(t, parts))
            {
                return t.gameObject;
            }
            for (int i = 0; i < t.childCount; i++)
            {
                GameObject found = FindBelow(t.GetChild(i), parts);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static void FindAllBelow(Transform t, string[] parts, List<GameObject> found)
        {
            if (t.gameObject.name == parts[parts.Length - 1] && EndsWith(t, parts))
            {
                found.Add(t.gameObject);
            }
            for (int i = 0; i < t.childCount; i++)
            {
                FindAllBelow(t.GetChild(i), parts, found);
            }
        }

        private static bool EndsWith(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.gameObject.name != parts[i])
                {
                    return false;
                }
                t = t.parent;
            }
            return true;
        }

        // ---- settings ----

        // The shipped data serve as the game's web server and as the Kii service's first state; the game's own
        // HTTP requests outside WWW (a HEAD for a file's size) find no network, as on a device offline.
        private static void PrepareSettings()
        {
            string dataPath = Application.dataPath;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("KII_SEED")))
            {
                Environment.SetEnvironmentVariable("KII_SEED", Path.Combine(dataPath, "server", "kii-seed.json"));
            }
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_WWW_ROOT")))
            {
                Environment.SetEnvironmentVariable("UNITY_WWW_ROOT", WebRoot.Prepare(dataPath));
            }
            NoNetwork.Install();
        }
    }
}
