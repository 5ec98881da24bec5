// Stand-in for Facebook.MiniJSON.Json (the Facebook SDK's JSON helper): real JSON through System.Text.Json.
// Objects become Dictionary<string, object>, arrays List<object>, integers long, decimals double.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
            try
            {
                using (var doc = JsonDocument.Parse(json))
                    return ToObject(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(writer, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject())
                        dict[p.Name] = ToObject(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var item in e.EnumerateArray())
                        list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        static void Write(Utf8JsonWriter w, object value)
        {
            // Integers are written here with all their digits, and a NaN or infinite double or
            // decimal makes the writer throw, where MiniJSON turns every integer and double
            // through double with "R" formatting and writes NaN and infinity as text.
            if (value == null)
                w.WriteNullValue();
            else if (value is string || value is char)
                w.WriteStringValue(value.ToString());
            else if (value is bool)
                w.WriteBooleanValue((bool)value);
            else if (value is IDictionary)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    w.WritePropertyName(entry.Key.ToString());
                    Write(w, entry.Value);
                }
                w.WriteEndObject();
            }
            else if (value is IList)
            {
                w.WriteStartArray();
                foreach (var item in (IList)value)
                    Write(w, item);
                w.WriteEndArray();
            }
            else if (value is ulong)
                w.WriteNumberValue((ulong)value);
            else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
                w.WriteNumberValue(Convert.ToInt64(value));
            else if (value is float)
                w.WriteRawValue(((float)value).ToString("R", CultureInfo.InvariantCulture));
            else if (value is double || value is decimal)
                w.WriteNumberValue(Convert.ToDouble(value));
            else
                w.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
