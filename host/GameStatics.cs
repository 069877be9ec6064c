// The game's classes keep singletons and settings in static fields. A new start in the same process (the tests)
// begins from their first values, as a new run of the player does.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Host
{
    internal static class GameStatics
    {
        // Each static field of the game's classes with the value it had before the game ran.
        private static List<KeyValuePair<FieldInfo, object>> first;

        internal static void Reset()
        {
            if (first == null)
            {
                Remember();
                return;
            }
            foreach (KeyValuePair<FieldInfo, object> entry in first)
            {
                FieldInfo field = entry.Key;
                object value = entry.Value;
                if (value == null || value is string || field.FieldType.IsValueType)
                {
                    if (!field.IsInitOnly)
                    {
                        field.SetValue(null, value);
                    }
                }
                else if (value is Array)
                {
                    if (!field.IsInitOnly)
                    {
                        field.SetValue(null, ((Array)value).Clone());
                    }
                }
                else
                {
                    object fresh = Activator.CreateInstance(value.GetType(), true);
                    if (field.IsInitOnly)
                    {
                        // A readonly singleton stays the same object, with a new one's state.
                        CopyFields(fresh, field.GetValue(null));
                    }
                    else
                    {
                        field.SetValue(null, fresh);
                    }
                }
            }
        }

        private static void Remember()
        {
            first = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type type in typeof(GameManager).Assembly.GetTypes())
            {
                if (type.IsGenericTypeDefinition)
                {
                    continue;
                }
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsLiteral)
                    {
                        continue;
                    }
                    object value = field.GetValue(null);
                    Array array = value as Array;
                    first.Add(new KeyValuePair<FieldInfo, object>(field, array != null ? array.Clone() : value));
                }
            }
        }

        private static void CopyFields(object from, object to)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(to, field.GetValue(from));
                }
            }
        }
    }
}
