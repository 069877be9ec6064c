// Stand-in for UnityEngine's GameObject (the Unity engine is not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private readonly Transform transformComponent;
        private bool activeFlag = true;
        private string tagValue = "Untagged";
        private int layerValue;

        // Headless state (not Unity API).
        internal bool isAsset;            // a prefab asset: not in the scene, never updated
        internal bool isBuilding;         // being made by Instantiate: no messages yet
        internal bool isPlaceholder;      // stands for an object the scene or a bundle does not provide
        internal int placeholderDepth;    // how many serialized-field fills led to this placeholder
        internal bool dontDestroyOnLoad;

        /// <summary>
        /// Unity also has a constructor with no arguments and one taking component types to add;
        /// this stub offers only this one publicly.
        /// </summary>
        public GameObject(string name)
            : this(name, false)
        {
        }

        internal GameObject(string name, bool building)
        {
            isBuilding = building;
            SetObjectName(name);
            Component.pendingOwner = this;
            transformComponent = new Transform();
            components.Add(transformComponent);
            HeadlessEngine.RegisterGameObject(this);
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return tagValue; }
            // Any string is kept as the tag here, while Unity throws a UnityException for a tag
            // that is not defined in the project.
            set { tagValue = value; }
        }

        public int layer
        {
            get { return layerValue; }
            // Any int is kept here, while Unity accepts only layers 0 to 31 and reports an error
            // for others.
            set { layerValue = value; }
        }

        public bool activeSelf
        {
            get { return activeFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !IsActiveInTree())
                {
                    return false;
                }
                GameObject root = transformComponent.RootTransform.gameObject;
                return !root.isAsset && !root.isBuilding;
            }
        }

        // activeSelf of this object and of every parent.
        internal bool IsActiveInTree()
        {
            for (Transform t = transformComponent; t != null; t = t.parent)
            {
                if (!t.gameObject.activeFlag)
                {
                    return false;
                }
            }
            return true;
        }

        // Not a prefab asset nor part of one.
        internal bool IsInScene
        {
            get { return !destroyed && !transformComponent.RootTransform.gameObject.isAsset; }
        }

        public void SetActive(bool value)
        {
            // A destroyed object ignores SetActive silently here, where Unity throws a
            // MissingReferenceException for a call on a destroyed GameObject.
            if (activeFlag == value || destroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeFlag = value;
            bool nowActive = activeInHierarchy;
            if (wasActive != nowActive)
            {
                HeadlessEngine.ActivationChanged(this, nowActive);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract
                || componentType == typeof(Transform))
            {
                HeadlessEngine.LogError("AddComponent asking for invalid type '" + componentType + "' on GameObject '" + name + "'");
                return null;
            }
            Component component = HeadlessEngine.CreateComponent(componentType, this);
            if (component == null)
            {
                return null;
            }
            components.Add(component);
            HeadlessEngine.RegisterComponent(component);
            SerializedFields.Initialize(component);
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null && activeInHierarchy)
            {
                HeadlessEngine.AwakeAndEnable(behaviour);
            }
            return component;
        }

        // A placeholder answers with a new T when it has none.
        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            // Unity's GetComponent never adds a component; here only a placeholder does, and only
            // for a concrete Component type other than Transform.
            if (isPlaceholder && CanAdd(typeof(T)))
            {
                return (T)(object)AddComponent(typeof(T));
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            if (isPlaceholder && CanAdd(type))
            {
                return AddComponent(type);
            }
            return null;
        }

        private static bool CanAdd(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            return found.ToArray();
        }

        // The first in this object and its children, depth first, on an active object.
        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        // The first in this object and its parents, on an active object.
        public T GetComponentInParent<T>()
        {
            if (!IsActiveInTree())
            {
                return default(T);
            }
            for (Transform t = transformComponent; t != null; t = t.parent)
            {
                foreach (Component component in t.gameObject.components)
                {
                    if (component is T)
                    {
                        return (T)(object)component;
                    }
                }
            }
            return default(T);
        }

        // This object and its children, depth first; objects that are not active are skipped.
        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            if (includeInactive || IsActiveInTree())
            {
                CollectInChildren(found, includeInactive);
            }
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            foreach (Transform child in transformComponent.children)
            {
                if (includeInactive || child.gameObject.activeFlag)
                {
                    child.gameObject.CollectInChildren(found, includeInactive);
                }
            }
        }

        public void SendMessage(string methodName)
        {
            Messages.Send(this, methodName, false, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            Messages.Send(this, methodName, true, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Messages.Send(this, methodName, true, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Messages.Send(this, methodName, false, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            Messages.Broadcast(this, methodName, true, parameter, options);
        }

        // By name, or by path "a/b/c" ("/a/b" for a root a). Only active objects are found. A name that
        // no object in the scene has gives a blank placeholder (headless: stands for what the scene lacks).
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            bool anyMatch = false;
            foreach (GameObject go in HeadlessEngine.SceneObjects())
            {
                if (MatchesPath(go, parts, fromRoot))
                {
                    if (go.activeInHierarchy)
                    {
                        return go;
                    }
                    anyMatch = true;
                }
            }
            if (anyMatch)
            {
                return null;
            }
            // Where Unity returns null, this reuses the first active placeholder root named by the
            // first path part, or makes a new one, and looks the rest of the path up under it; an
            // inactive match still gives null with nothing made.
            return MakePlaceholderPath(parts);
        }

        private static bool MatchesPath(GameObject go, string[] parts, bool fromRoot)
        {
            Transform t = go.transform;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.gameObject.name != parts[i])
                {
                    return false;
                }
                t = t.parent;
            }
            return !fromRoot || t == null;
        }

        private static GameObject MakePlaceholderPath(string[] parts)
        {
            GameObject root = null;
            foreach (GameObject go in HeadlessEngine.SceneObjects())
            {
                if (go.isPlaceholder && go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy)
                {
                    root = go;
                    break;
                }
            }
            if (root == null)
            {
                root = new GameObject(parts[0]);
                root.isPlaceholder = true;
            }
            if (parts.Length == 1)
            {
                return root;
            }
            Transform found = root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
            return found == null ? null : found.gameObject;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in HeadlessEngine.SceneObjects())
            {
                // An unknown tag gives an empty array here, while Unity throws a UnityException
                // for a tag not defined in the project.
                if (go.tagValue == tag && go.activeInHierarchy)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }
    }
}
