// Headless extras of the UnityEngine stand-in (not Unity API): the frame loop, the object registry and hooks for the start and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class HeadlessEngine
    {
        /// <summary>
        /// Frames here last this fixed time whatever real time passes, unlike Unity, where the
        /// frame time is measured from the real clock.
        /// </summary>
        private static float frameTime = 1f / 30f;

        // Every script error (exceptions in messages and coroutines, Debug.LogError), for tests.
        public static readonly List<string> Errors = new List<string>();

        // The object standing for the Android activity (AndroidJavaObject calls its methods).
        public static object AndroidActivity { get; set; }

        // The pointer's screen position (Input.mousePosition), set by whoever plays the user.
        public static Vector3 MousePosition { get; set; }

        // Raised when Application.LoadLevel* has loaded a scene, so the start can make its objects.
        public static event Action<string> SceneLoaded;

        // (original, clone), raised by Object.Instantiate after the clone's Awake and OnEnable.
        public static event Action<GameObject, GameObject> Instantiated;

        // In creation order; destroyed ones are dropped at the end of each frame.
        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<Behaviour> behaviours = new List<Behaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeTimer> timers = new List<InvokeTimer>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<Action> nextFrame = new List<Action>();

        internal static bool inFrame;
        internal static bool atEndOfFrame;

        // Seconds per frame: Time.unscaledDeltaTime; Time.deltaTime is FrameTime * Time.timeScale.
        public static float FrameTime
        {
            get { return frameTime; }
            set { frameTime = value; }
        }

        // One frame: scene loads asked for, Start, what the device did outside the game (AtNextFrame), Update,
        // coroutines, Invoke timers, LateUpdate, WaitForEndOfFrame coroutines, then Destroy.
        public static void Step()
        {
            if (inFrame)
            {
                throw new InvalidOperationException("HeadlessEngine.Step called from inside a frame.");
            }
            inFrame = true;
            try
            {
                Time.Advance();
                Application.RunPendingLoads();
                RunStarts();
                RunNextFrame();
                RunMessage("Update");
                ResumeCoroutines(false);
                RunTimers();
                RunMessage("LateUpdate");
                atEndOfFrame = true;
                ResumeCoroutines(true);
                RunDestroys();
                // The Began touch set by TouchScreen is replaced here at the end of its frame, so
                // it never goes on to the Moved or Ended phases that a real finger's touch passes
                // through in Unity.
                Input.touches = Input.NoTouches;
                gameObjects.RemoveAll(go => go.destroyed);
                behaviours.RemoveAll(b => b.destroyed);
            }
            finally
            {
                inFrame = false;
                atEndOfFrame = false;
            }
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        // Steps until done() is true (checked before each frame); false if maxFrames frames were not enough.
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done())
                {
                    return true;
                }
                Step();
            }
            return done();
        }

        // Forgets every object, coroutine, timer, scene, the time, the PlayerPrefs cache, the errors and hooks.
        public static void Reset()
        {
            foreach (GameObject go in gameObjects)
            {
                go.destroyed = true;
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                }
            }
            foreach (Coroutine coroutine in coroutines)
            {
                coroutine.Stop();
            }
            gameObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            timers.Clear();
            pendingDestroys.Clear();
            nextFrame.Clear();
            Application.ResetScenes();
            Time.Reset();
            PlayerPrefs.ResetCache();
            Input.touches = Input.NoTouches;
            Errors.Clear();
            SceneLoaded = null;
            Instantiated = null;
            AndroidActivity = null;
            MousePosition = Vector3.zero;
            frameTime = 1f / 30f;
        }

        // A finger put on the screen at a point: the next frame's Input has that touch beginning.
        public static void TouchScreen(Vector2 position)
        {
            Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = position } };
        }

        public static bool IsPlaceholder(GameObject gameObject)
        {
            return !ReferenceEquals(gameObject, null) && gameObject.isPlaceholder;
        }

        // A blank placeholder prefab asset: not in the scene (not found, never updated); Instantiate makes live copies.
        public static GameObject CreatePlaceholderAsset(string name)
        {
            GameObject go = new GameObject(name, true);
            go.isAsset = true;
            go.isPlaceholder = true;
            go.isBuilding = false;
            return go;
        }

        // Sends OnApplicationFocus(focus) to every active behaviour, as Unity does when the app gains or loses focus.
        public static void SendApplicationFocus(bool focus)
        {
            foreach (Behaviour behaviour in behaviours.ToArray())
            {
                if (Object.IsAlive(behaviour) && behaviour.gameObject.activeInHierarchy)
                {
                    Messages.Call(behaviour, "OnApplicationFocus", true, focus);
                }
            }
        }

        // Done at the next frame, before Update, as the device's own doings outside the game (an SDK's screen
        // opening, answering, closing) reach the game; one asked for while these run waits for the frame after.
        public static void AtNextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        private static void RunNextFrame()
        {
            Action[] due = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action action in due)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    LogException(e, null, "HeadlessEngine.AtNextFrame");
                }
            }
        }

        // ---- registry ----

        internal static void RegisterGameObject(GameObject go)
        {
            gameObjects.Add(go);
        }

        internal static void RegisterComponent(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null)
            {
                behaviours.Add(behaviour);
            }
        }

        // The objects of the scene (not prefab assets), alive, in creation order.
        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in gameObjects)
            {
                if (go.IsInScene)
                {
                    list.Add(go);
                }
            }
            return list;
        }

        internal static Component CreateComponent(Type type, GameObject owner)
        {
            Component.pendingOwner = owner;
            Component.pendingType = type;
            try
            {
                return (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e, null, type.Name + " constructor");
                return null;
            }
            catch (MissingMethodException e)
            {
                LogException(e, null, type.Name + " constructor");
                return null;
            }
            finally
            {
                Component.pendingOwner = null;
                Component.pendingType = null;
            }
        }

        // ---- messages ----

        internal static void AwakeAndEnable(Behaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Messages.Call(behaviour, "Awake");
            }
            if (Object.IsAlive(behaviour) && behaviour.enabledFlag && !behaviour.enableSent && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.enableSent = true;
                Messages.Call(behaviour, "OnEnable");
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!Object.IsAlive(behaviour) || behaviour.gameObject == null)
            {
                return;
            }
            if (behaviour.enabledFlag)
            {
                if (behaviour.awoken && !behaviour.enableSent && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.enableSent = true;
                    Messages.Call(behaviour, "OnEnable");
                }
            }
            else if (behaviour.enableSent)
            {
                behaviour.enableSent = false;
                Messages.Call(behaviour, "OnDisable");
            }
        }

        // go became active or inactive in the hierarchy: Awake (first time) and OnEnable, or OnDisable and
        // the end of its coroutines, for it and its children.
        internal static void ActivationChanged(GameObject go, bool active)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectActive(go, tree);
            foreach (GameObject member in tree)
            {
                foreach (Component component in member.components.ToArray())
                {
                    Behaviour behaviour = component as Behaviour;
                    if (behaviour == null || !Object.IsAlive(behaviour))
                    {
                        continue;
                    }
                    if (active)
                    {
                        if (member.activeInHierarchy)
                        {
                            AwakeAndEnable(behaviour);
                        }
                    }
                    else
                    {
                        if (behaviour.enableSent)
                        {
                            behaviour.enableSent = false;
                            Messages.Call(behaviour, "OnDisable");
                        }
                        StopCoroutines(behaviour);
                    }
                }
            }
        }

        private static void CollectActive(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    CollectActive(child.gameObject, list);
                }
            }
        }

        private static bool IsRunning(Behaviour behaviour)
        {
            return Object.IsAlive(behaviour) && behaviour.enabledFlag && behaviour.gameObject.activeInHierarchy;
        }

        private static void RunStarts()
        {
            foreach (Behaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && behaviour.awoken && IsRunning(behaviour))
                {
                    behaviour.started = true;
                    Messages.Call(behaviour, "Start");
                }
            }
        }

        private static void RunMessage(string name)
        {
            foreach (Behaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.started && IsRunning(behaviour))
                {
                    Messages.Call(behaviour, name);
                }
            }
        }

        // ---- coroutines and timers ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine, methodName);
            coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        internal static List<Coroutine> CoroutinesOf(MonoBehaviour owner)
        {
            List<Coroutine> list = new List<Coroutine>();
            foreach (Coroutine coroutine in coroutines)
            {
                if (ReferenceEquals(coroutine.owner, owner) && !coroutine.finished)
                {
                    list.Add(coroutine);
                }
            }
            return list;
        }

        private static void StopCoroutines(Behaviour behaviour)
        {
            MonoBehaviour owner = behaviour as MonoBehaviour;
            if (owner != null)
            {
                foreach (Coroutine coroutine in CoroutinesOf(owner))
                {
                    coroutine.Stop();
                }
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.atEndOfFrame == endOfFrame && coroutine.IsReady)
                {
                    coroutine.Advance();
                }
            }
            coroutines.RemoveAll(c => c.finished);
        }

        // A coroutine that yielded this one goes on as soon as it ends (not a frame later).
        internal static void ResumeWaiters(Coroutine ended)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.IsWaitingFor(ended) && coroutine.IsReady)
                {
                    coroutine.Advance();
                }
            }
        }

        internal static void AddTimer(InvokeTimer timer)
        {
            timers.Add(timer);
        }

        internal static void CancelTimers(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeTimer timer in timers)
            {
                if (ReferenceEquals(timer.owner, owner) && (methodName == null || timer.methodName == methodName))
                {
                    timer.cancelled = true;
                }
            }
        }

        private static void RunTimers()
        {
            foreach (InvokeTimer timer in timers.ToArray())
            {
                if (timer.cancelled || !timer.IsDue)
                {
                    continue;
                }
                timer.cancelled = true;
                if (Object.IsAlive(timer.owner) && !Messages.Call(timer.owner, timer.methodName))
                {
                    LogError("Trying to Invoke method: " + timer.owner.GetType().Name + "." + timer.methodName + " couldn't be called.");
                }
            }
            timers.RemoveAll(t => t.cancelled || !Object.IsAlive(t.owner));
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            KeyValuePair<Object, float>[] due = pendingDestroys.ToArray();
            pendingDestroys.Clear();
            foreach (KeyValuePair<Object, float> entry in due)
            {
                if (Time.time >= entry.Value)
                {
                    if (Object.IsAlive(entry.Key))
                    {
                        DestroyNow(entry.Key);
                    }
                }
                else
                {
                    pendingDestroys.Add(entry);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                DestroyGameObject(go);
            }
            else if (component is Transform)
            {
                LogError("Destroying the transform component is not permitted. Destroy the GameObject '" + component.name + "' instead.");
            }
            else if (component != null)
            {
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // OnDisable for the whole tree, then OnDestroy (for what had its Awake), then it is gone.
        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectAll(go, tree);
            foreach (GameObject member in tree)
            {
                foreach (Component component in member.components.ToArray())
                {
                    Behaviour behaviour = component as Behaviour;
                    if (behaviour != null && behaviour.enableSent && Object.IsAlive(behaviour))
                    {
                        behaviour.enableSent = false;
                        Messages.Call(behaviour, "OnDisable");
                    }
                }
            }
            foreach (GameObject member in tree)
            {
                foreach (Component component in member.components.ToArray())
                {
                    DestroyComponent(component);
                }
                member.destroyed = true;
            }
            go.transform.Unlink();
        }

        private static void CollectAll(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children)
            {
                CollectAll(child.gameObject, list);
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component.destroyed)
            {
                return;
            }
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null)
            {
                if (behaviour.enableSent)
                {
                    behaviour.enableSent = false;
                    Messages.Call(behaviour, "OnDisable");
                }
                StopCoroutines(behaviour);
                MonoBehaviour mono = behaviour as MonoBehaviour;
                if (mono != null)
                {
                    CancelTimers(mono, null);
                }
                if (behaviour.awoken)
                {
                    Messages.Call(behaviour, "OnDestroy");
                }
            }
            component.destroyed = true;
        }

        // Every root object of the scene that is not kept by DontDestroyOnLoad (for a single scene load).
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in SceneObjects())
            {
                if (go.transform.parent == null && !go.dontDestroyOnLoad && !go.destroyed)
                {
                    DestroyNow(go);
                }
            }
        }

        // ---- hooks and logging ----

        internal static void RaiseSceneLoaded(string sceneName)
        {
            Action<string> handler = SceneLoaded;
            if (handler == null)
            {
                return;
            }
            try
            {
                handler(sceneName);
            }
            catch (Exception e)
            {
                LogException(e, null, "HeadlessEngine.SceneLoaded(" + sceneName + ")");
            }
        }

        internal static void RaiseInstantiated(GameObject original, GameObject clone)
        {
            Action<GameObject, GameObject> handler = Instantiated;
            if (handler == null)
            {
                return;
            }
            try
            {
                handler(original, clone);
            }
            catch (Exception e)
            {
                LogException(e, null, "HeadlessEngine.Instantiated(" + original.name + ")");
            }
        }

        internal static void LogError(string message)
        {
            Errors.Add(message);
            Console.Error.WriteLine("Error: " + message);
        }

        // As Unity logs it: the exception, where it happened, the stack.
        internal static void LogException(Exception e, Component context, string method)
        {
            string where = context == null
                ? method
                : context.GetType().Name + "." + method + " (GameObject '" + (context.gameObject == null ? "?" : context.gameObject.name) + "')";
            string text = e.GetType().FullName + ": " + e.Message + "\n  in " + where + "\n" + e.StackTrace;
            Errors.Add(text);
            Console.Error.WriteLine("Exception: " + text);
        }
    }
}
