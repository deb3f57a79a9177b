// Engine stand-in: JSON over the saved fields of an object (public or [SerializeField]), as the engine writes it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return ToNode(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json)
        {
            object value = Activator.CreateInstance(typeof(T), true);
            FromJsonOverwrite(json, value);
            return (T)value;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Fill(JsonNode.Parse(json).AsObject(), objectToOverwrite);
        }

        private static JsonNode ToNode(object value)
        {
            switch (value)
            {
                case null:
                case Object _:
                    return null;
                case string text:
                    return JsonValue.Create(text);
                case Enum _:
                    return JsonValue.Create(Convert.ToInt64(value));
                case IList list:
                    JsonArray array = new JsonArray();
                    foreach (object item in list)
                    {
                        array.Add(ToNode(item));
                    }

                    return array;
            }

            if (value.GetType().IsPrimitive)
            {
                return JsonSerializer.SerializeToNode(value);
            }

            JsonObject node = new JsonObject();
            foreach (FieldInfo field in SerializedData.Fields(value.GetType()))
            {
                if (!typeof(Object).IsAssignableFrom(field.FieldType))
                {
                    node[field.Name] = ToNode(field.GetValue(value));
                }
            }

            return node;
        }

        private static void Fill(JsonObject node, object target)
        {
            foreach (FieldInfo field in SerializedData.Fields(target.GetType()))
            {
                if (node.TryGetPropertyValue(field.Name, out JsonNode value) && !typeof(Object).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(target, FromNode(value, field.FieldType));
                }
            }
        }

        private static object FromNode(JsonNode node, Type type)
        {
            if (node == null)
            {
                return null;
            }

            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                JsonArray items = node.AsArray();
                IList list = type.IsArray ? Array.CreateInstance(elementType, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    if (type.IsArray)
                    {
                        list[i] = FromNode(items[i], elementType);
                    }
                    else
                    {
                        list.Add(FromNode(items[i], elementType));
                    }
                }

                return list;
            }

            if (node is JsonObject obj)
            {
                object value = Activator.CreateInstance(type, true);
                Fill(obj, value);
                return value;
            }

            return node.Deserialize(type);
        }
    }
}
