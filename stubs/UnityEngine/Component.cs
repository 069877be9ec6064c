// Stand-in for UnityEngine's Component (the Unity engine is not rebuilt here).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        // The GameObject being given a component, read by the constructor.
        [ThreadStatic]
        internal static GameObject pendingOwner;

        private GameObject owner;

        // The type being made for pendingOwner: a component that a script's field initializer makes with new
        // (before the script's own constructor body runs) does not take the owner.
        [ThreadStatic]
        internal static Type pendingType;

        public Component()
        {
            if (pendingType == null || GetType() == pendingType)
            {
                owner = pendingOwner;
                pendingOwner = null;
            }
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner == null ? null : owner.transform; }
        }

        internal override string GetObjectName()
        {
            return owner == null ? base.GetObjectName() : owner.name;
        }

        internal override void SetObjectName(string value)
        {
            if (owner == null)
            {
                base.SetObjectName(value);
            }
            else
            {
                owner.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            owner.SendMessage(methodName);
        }
    }
}
