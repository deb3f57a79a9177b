// Engine stand-in: which fields the engine saves, how the host sets them as scene data would, and how the engine
// fills null saved arrays, lists and [Serializable] classes of a new object.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class SerializedData
    {
        private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> fieldCache = new ConcurrentDictionary<Type, FieldInfo[]>();

        /// <summary>Sets saved fields by name, in pairs: Set(target, "speed", 3f, "icon", sprite). Returns the target.</summary>
        public static object Set(object target, params object[] namesAndValues)
        {
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                string fieldName = (string)namesAndValues[i];
                FieldInfo field = Fields(target.GetType()).FirstOrDefault(f => f.Name == fieldName || f.Name == $"<{fieldName}>k__BackingField")
                    ?? throw new ArgumentException($"{target.GetType().Name} has no saved field {fieldName}");
                field.SetValue(target, Convert(namesAndValues[i + 1], field.FieldType));
            }

            return target;
        }

        /// <summary>Makes an object of a saved type (private nested types too) and sets its fields.</summary>
        public static object Create(Type type, params object[] namesAndValues)
        {
            object value = Activator.CreateInstance(type, true);
            FillNulls(value);
            return Set(value, namesAndValues);
        }

        internal static FieldInfo[] Fields(Type type)
        {
            return fieldCache.GetOrAdd(type, t =>
            {
                List<FieldInfo> fields = new List<FieldInfo>();
                for (Type current = t; current != null && current != typeof(object); current = current.BaseType)
                {
                    fields.AddRange(current.GetFields(InstanceFields).Where(IsSaved));
                }

                return fields.ToArray();
            });
        }

        private static bool IsSaved(FieldInfo field)
        {
            if (field.IsInitOnly || field.IsNotSerialized)
            {
                return false;
            }

            if (field.IsDefined(typeof(SerializeReference)))
            {
                return true;
            }

            return (field.IsPublic || field.IsDefined(typeof(SerializeField))) && IsSavedType(field.FieldType);
        }

        internal static bool IsSavedType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }

            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && !type.GetElementType().IsArray && IsSavedType(type.GetElementType());
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSavedType(type.GetGenericArguments()[0]);
            }

            return !typeof(Delegate).IsAssignableFrom(type) && !type.IsAbstract
                && (type.IsDefined(typeof(SerializableAttribute), false) || (type.IsValueType && type.Namespace == "UnityEngine"));
        }

        internal static void FillNulls(object target, int depth = 0)
        {
            // Nested [Serializable] objects are filled only down to depth 7 in this stub, while
            // Unity's serializer goes down to its limit of 10 levels.
            if (depth > 7)
            {
                return;
            }

            foreach (FieldInfo field in Fields(target.GetType()))
            {
                Type type = field.FieldType;
                if (field.GetValue(target) != null || type.IsValueType || typeof(Object).IsAssignableFrom(type) || field.IsDefined(typeof(SerializeReference)))
                {
                    continue;
                }

                object value = type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type, true);
                if (!type.IsArray && type != typeof(string) && !(value is IList))
                {
                    FillNulls(value, depth + 1);
                }

                field.SetValue(target, value);
            }
        }

        /// <summary>Copies saved fields from one object to another; references found in the map point to their copies.</summary>
        internal static void CopyFields(object source, object destination, IDictionary<Object, Object> map)
        {
            foreach (FieldInfo field in Fields(source.GetType()))
            {
                object value = field.GetValue(source);
                // A [SerializeReference] value is shared between the source and its copy in this
                // stub, while Unity's Instantiate gives the copy its own instances of managed
                // references.
                field.SetValue(destination, field.IsDefined(typeof(SerializeReference)) ? value : Copy(value, map));
            }
        }

        private static object Copy(object value, IDictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                case string _:
                    return value;
                case Object obj:
                    return map.TryGetValue(obj, out Object copy) ? copy : obj;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(Copy(array.GetValue(i), map), i);
                    }

                    return newArray;
                case IDictionary dictionary:
                    IDictionary newDictionary = (IDictionary)Activator.CreateInstance(value.GetType(), true);
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        newDictionary[Copy(entry.Key, map)] = Copy(entry.Value, map);
                    }

                    return newDictionary;
                case IList list:
                    IList newList = (IList)Activator.CreateInstance(value.GetType(), true);
                    foreach (object item in list)
                    {
                        newList.Add(Copy(item, map));
                    }

                    return newList;
            }

            Type type = value.GetType();
            // Reference types in the UnityEngine namespace, such as AnimationCurve and Gradient,
            // are shared between the original and its copy in this stub, while Unity's Instantiate
            // gives the copy its own.
            if (type.IsPrimitive || type.IsEnum || type.Namespace == "UnityEngine")
            {
                return value;
            }

            object newValue = Activator.CreateInstance(type, true);
            CopyFields(value, newValue, map);
            return newValue;
        }

        private static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }

            if (value is IEnumerable items && !(value is string))
            {
                Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                object[] converted = items.Cast<object>().Select(item => Convert(item, elementType)).ToArray();
                IList result = type.IsArray ? Array.CreateInstance(elementType, converted.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < converted.Length; i++)
                {
                    if (type.IsArray)
                    {
                        result[i] = converted[i];
                    }
                    else
                    {
                        result.Add(converted[i]);
                    }
                }

                return result;
            }

            return type.IsEnum ? Enum.ToObject(type, value) : System.Convert.ChangeType(value, type);
        }
    }
}
