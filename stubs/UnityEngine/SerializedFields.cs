// Headless part of the UnityEngine stand-in (not Unity API): what Unity's serialization gives a new component's fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Mimics what Unity's serialization gives a newly added component: Initialize walks the
    /// component's own fields, and NewValue fills null serialized strings, rank-one arrays, lists
    /// and [Serializable] classes, with FillClass recursing through nested classes up to
    /// MaxClassDepth levels. Unlike Unity, which leaves unset object references null, a placeholder
    /// owner also gets blank child objects for its null GameObject and Component fields.
    /// </summary>
    internal static class SerializedFields
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MaxClassDepth = 7;
        internal const int MaxPlaceholderDepth = 2;

        internal static bool IsSerialized(FieldInfo field)
        {
            return !field.IsStatic && !field.IsInitOnly && !field.IsLiteral && !field.IsDefined(typeof(NonSerializedAttribute), false)
                && (field.IsPublic || field.IsDefined(typeof(SerializeField), false));
        }

        // The fields of a component's own classes (not the engine's bases).
        internal static IEnumerable<FieldInfo> FieldsOf(Type type)
        {
            for (Type t = type; t != null && !Messages.IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Declared))
                {
                    yield return field;
                }
            }
        }

        internal static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Object).IsAssignableFrom(type)
                && !typeof(Delegate).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false)
                && !type.IsGenericTypeDefinition;
        }

        internal static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        // As Unity does for a component it adds: serialized strings, arrays, lists and [Serializable] objects
        // left null get "", empty ones and new ones. On a placeholder, GameObject and Component fields left
        // null get blank placeholder children (depth-limited).
        internal static void Initialize(Component component)
        {
            GameObject owner = component.gameObject;
            bool fillReferences = owner != null && owner.isPlaceholder && owner.placeholderDepth < MaxPlaceholderDepth;
            foreach (FieldInfo field in FieldsOf(component.GetType()))
            {
                if (!IsSerialized(field) || field.GetValue(component) != null)
                {
                    continue;
                }
                Type type = field.FieldType;
                if (fillReferences && typeof(Object).IsAssignableFrom(type))
                {
                    // Each child made here sits one depth deeper than its owner, so this filling
                    // stops once an owner's placeholderDepth reaches MaxPlaceholderDepth.
                    field.SetValue(component, MakePlaceholderReference(owner, field.Name, type));
                }
                else
                {
                    object value = NewValue(type, 0);
                    if (value != null)
                    {
                        field.SetValue(component, value);
                    }
                }
            }
        }

        private static Object MakePlaceholderReference(GameObject owner, string name, Type type)
        {
            bool isGameObject = type == typeof(GameObject);
            bool isComponent = typeof(Component).IsAssignableFrom(type) && !type.IsAbstract;
            if (!isGameObject && !isComponent)
            {
                return null;
            }
            GameObject child = new GameObject(name);
            child.isPlaceholder = true;
            child.placeholderDepth = owner.placeholderDepth + 1;
            child.transform.SetParent(owner.transform, false);
            if (isGameObject)
            {
                return child;
            }
            return child.GetComponent(type);
        }

        private static object NewValue(Type type, int depth)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (IsList(type))
            {
                return Activator.CreateInstance(type);
            }
            if (depth < MaxClassDepth && IsSerializableClass(type))
            {
                object value = CreateOrNull(type);
                if (value != null)
                {
                    FillClass(value, depth + 1);
                }
                return value;
            }
            return null;
        }

        private static void FillClass(object value, int depth)
        {
            for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Declared))
                {
                    if (IsSerialized(field) && field.GetValue(value) == null)
                    {
                        object made = NewValue(field.FieldType, depth);
                        if (made != null)
                        {
                            field.SetValue(value, made);
                        }
                    }
                }
            }
        }

        internal static object CreateOrNull(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return null;
            }
            catch (TargetInvocationException)
            {
                return null;
            }
        }
    }
}
