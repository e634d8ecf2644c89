// Stand-in for Unity's UnityEngine.JsonUtility (Unity's field rules; Vector3 as {"x","y","z"}, Matrix4x4 as "e00".."e33", Objects as {"instanceID":n}).
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint }))
                    WriteObject(w, obj, obj.GetType(), 0);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            object obj = SerializedData.New(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                    SerializedData.Overwrite(doc.RootElement, objectToOverwrite, null, false);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in SerializedData.Fields(type, type.IsValueType))
            {
                w.WritePropertyName(SerializedData.JsonName(type, f));
                WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v == null ? 0 : ((Object)v).GetInstanceID());
                w.WriteEndObject();
            }
            else if (t == typeof(string))
                w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool))
                w.WriteBooleanValue((bool)v);
            else if (t.IsEnum)
                w.WriteNumberValue(Convert.ToInt64(v));
            else if (t == typeof(float) || t == typeof(double))
            {
                double d = Convert.ToDouble(v);
                if (double.IsFinite(d))
                {
                    if (t == typeof(float))
                        w.WriteNumberValue((float)v);
                    else
                        w.WriteNumberValue(d);
                }
                else
                    w.WriteStringValue(d.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            else if (t == typeof(char))
                w.WriteStringValue(v.ToString());
            else if (t.IsPrimitive)
                w.WriteRawValue(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
            else if (v is IList list || t.IsArray || typeof(IList).IsAssignableFrom(t))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null)
                    foreach (object item in (IList)v)
                        WriteValue(w, item, et, depth);
                w.WriteEndArray();
            }
            else if (depth > 10)
                w.WriteNullValue();
            else
                WriteObject(w, v ?? SerializedData.New(t), t, depth);
        }
    }
}
