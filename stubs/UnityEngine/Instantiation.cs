// Headless part of the UnityEngine stand-in (not Unity API): Object.Instantiate's copying of a GameObject hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Instantiation
    {
        private const int MaxClassDepth = 7;

        internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component == null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject sourceRoot = go ?? component.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> sources = new List<GameObject>();
            Collect(sourceRoot, sources);

            // The objects and transforms, inactive while being built.
            foreach (GameObject source in sources)
            {
                GameObject clone = new GameObject(source.name, true);
                clone.tag = source.tag;
                clone.layer = source.layer;
                if (!source.activeSelf)
                {
                    clone.SetActive(false);
                }
                clone.isPlaceholder = source.isPlaceholder;
                clone.placeholderDepth = source.placeholderDepth;
                map[source] = clone;
                map[source.transform] = clone.transform;
                if (source != sourceRoot)
                {
                    clone.transform.SetParent((Transform)map[source.transform.parent], false);
                    clone.isBuilding = false;
                }
                clone.transform.localPosition = source.transform.localPosition;
                clone.transform.localRotation = source.transform.localRotation;
                clone.transform.localScale = source.transform.localScale;
            }
            GameObject cloneRoot = (GameObject)map[sourceRoot];
            cloneRoot.name = sourceRoot.name + "(Clone)";

            // The components, then their fields (references inside the copied hierarchy go to the copies).
            List<Component> sourceComponents = new List<Component>();
            foreach (GameObject source in sources)
            {
                GameObject clone = (GameObject)map[source];
                foreach (Component sourceComponent in source.components)
                {
                    if (sourceComponent is Transform)
                    {
                        continue;
                    }
                    Component made = HeadlessEngine.CreateComponent(sourceComponent.GetType(), clone);
                    if (made == null)
                    {
                        continue;
                    }
                    clone.components.Add(made);
                    HeadlessEngine.RegisterComponent(made);
                    map[sourceComponent] = made;
                    sourceComponents.Add(sourceComponent);
                }
            }
            foreach (Component sourceComponent in sourceComponents)
            {
                Component made = (Component)map[sourceComponent];
                CopyFields(sourceComponent, made, map);
                Behaviour sourceBehaviour = sourceComponent as Behaviour;
                if (sourceBehaviour != null)
                {
                    ((Behaviour)made).enabledFlag = sourceBehaviour.enabledFlag;
                }
            }

            if (place)
            {
                cloneRoot.transform.localPosition = position;
                cloneRoot.transform.localRotation = rotation;
            }
            cloneRoot.isBuilding = false;
            if (cloneRoot.activeInHierarchy)
            {
                HeadlessEngine.ActivationChanged(cloneRoot, true);
            }
            HeadlessEngine.RaiseInstantiated(sourceRoot, cloneRoot);
            return go != null ? (Object)cloneRoot : map[component];
        }

        private static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, list);
            }
        }

        // Values, strings and object references are copied (references into the copied hierarchy are
        // remapped); serialized arrays, lists and [Serializable] objects are copied deeply; other
        // references keep what the new component's constructor gave them, as with Unity's serialization.
        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields.FieldsOf(source.GetType()))
            {
                if (field.IsInitOnly || field.IsLiteral)
                {
                    continue;
                }
                object value = field.GetValue(source);
                Type type = field.FieldType;
                if (type.IsValueType || type == typeof(string))
                {
                    field.SetValue(target, value);
                }
                else if (typeof(Object).IsAssignableFrom(type))
                {
                    field.SetValue(target, Remap(value, map));
                }
                else if (value != null && SerializedFields.IsSerialized(field))
                {
                    object copy = DeepCopy(value, map, 0);
                    if (copy != null)
                    {
                        field.SetValue(target, copy);
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            Object clone;
            if (!ReferenceEquals(obj, null) && map.TryGetValue(obj, out clone))
            {
                return clone;
            }
            return value;
        }

        // A copy of a serialized array, list or [Serializable] object; null for other kinds.
        private static object DeepCopy(object value, Dictionary<Object, Object> map, int depth)
        {
            Type type = value.GetType();
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Array array = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyElement(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (SerializedFields.IsList(type))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CopyElement(item, map, depth));
                }
                return copy;
            }
            if (depth < MaxClassDepth && SerializedFields.IsSerializableClass(type))
            {
                object copy = SerializedFields.CreateOrNull(type);
                if (copy == null)
                {
                    return null;
                }
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!SerializedFields.IsSerialized(field))
                        {
                            continue;
                        }
                        object fieldValue = field.GetValue(value);
                        // A null value here stays null in the copy, whereas Unity's serializer
                        // does not keep null in a field of a [Serializable] class type and gives
                        // the clone a new instance there.
                        field.SetValue(copy, fieldValue == null ? null : CopyElement(fieldValue, map, depth + 1));
                    }
                }
                return copy;
            }
            return null;
        }

        private static object CopyElement(object item, Dictionary<Object, Object> map, int depth)
        {
            if (item == null || item.GetType().IsValueType || item is string)
            {
                return item;
            }
            if (item is Object)
            {
                return Remap(item, map);
            }
            return DeepCopy(item, map, depth + 1) ?? item;
        }
    }
}
