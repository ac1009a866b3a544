// Stands in for UnityEngine.JsonUtility: JSON of serialized fields by Unity's rules (enums as numbers, no properties,
// statics or dictionaries; null strings, lists and [Serializable] objects written empty).
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Writes and reads JSON through System.Text.Json, walking the fields given by
	/// Serialization.Fields, with object references written as an instanceID and left unchanged on
	/// reading.
	/// </summary>
	public static class JsonUtility
	{
		public static string ToJson(object obj) => ToJson(obj, false);

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return string.Empty;
			using var stream = new MemoryStream();
			using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4,
				Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				WriteObject(w, obj, obj.GetType(), 0);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

		public static object FromJson(string json, Type type)
		{
			if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			object obj = Serialization.New(type);
			if (string.IsNullOrEmpty(json)) return obj;
			using JsonDocument doc = JsonDocument.Parse(json);
			return ReadObject(doc.RootElement, obj, type);
		}

		/// <summary>Sets the fields named in the JSON; the others keep their values.</summary>
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
			using JsonDocument doc = JsonDocument.Parse(json);
			ReadObject(doc.RootElement, objectToOverwrite, objectToOverwrite.GetType());
		}

		static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
		{
			w.WriteStartObject();
			if (obj != null && depth <= 10)
				foreach (FieldInfo f in Serialization.Fields(type))
				{
					w.WritePropertyName(f.Name);
					WriteValue(w, f.GetValue(obj), f.FieldType, depth);
				}
			w.WriteEndObject();
		}

		static void WriteValue(Utf8JsonWriter w, object value, Type type, int depth)
		{
			if (type.IsEnum) { w.WriteNumberValue(Convert.ToInt64(value)); return; }
			switch (value)
			{
				case string s: w.WriteStringValue(s); return;
				case bool b: w.WriteBooleanValue(b); return;
				case float f: w.WriteNumberValue(f); return;
				case double d: w.WriteNumberValue(d); return;
				case char c: w.WriteNumberValue(c); return;
				case ulong ul: w.WriteNumberValue(ul); return;
				case Object o: w.WriteStartObject(); w.WriteNumber("instanceID", o == null ? 0 : o.GetInstanceID()); w.WriteEndObject(); return;
			}
			if (type.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(value)); return; }
			if (type == typeof(string)) { w.WriteStringValue(string.Empty); return; }
			if (typeof(Object).IsAssignableFrom(type)) { w.WriteStartObject(); w.WriteNumber("instanceID", 0); w.WriteEndObject(); return; }
			Type element = Serialization.ElementType(type);
			if (element != null)
			{
				w.WriteStartArray();
				if (value != null)
					foreach (object item in (IList)value) WriteValue(w, item, element, depth + 1);
				w.WriteEndArray();
				return;
			}
			WriteObject(w, value, value?.GetType() ?? type, depth + 1);
		}

		static object ReadObject(JsonElement json, object obj, Type type)
		{
			if (json.ValueKind != JsonValueKind.Object) return obj;
			foreach (FieldInfo f in Serialization.Fields(type))
				if (json.TryGetProperty(f.Name, out JsonElement v))
					f.SetValue(obj, ReadValue(v, f.FieldType, f.GetValue(obj)));
			return obj;
		}

		static object ReadValue(JsonElement v, Type type, object current)
		{
			if (typeof(Object).IsAssignableFrom(type)) return current;
			if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : current;
			if (type == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind != JsonValueKind.False && current is true);
			if (type.IsEnum) return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, v.GetInt64()) : current;
			if (type.IsPrimitive)
			{
				if (v.ValueKind != JsonValueKind.Number) return current;
				if (type == typeof(float)) return v.GetSingle();
				if (type == typeof(double)) return v.GetDouble();
				if (type == typeof(ulong)) return v.GetUInt64();
				long n = v.TryGetInt64(out long l) ? l : (long)v.GetDouble();
				return type == typeof(char) ? (char)n : Convert.ChangeType(n, type);
			}
			Type element = Serialization.ElementType(type);
			if (element != null)
			{
				int count = v.ValueKind == JsonValueKind.Array ? v.GetArrayLength() : 0;
				IList result = type.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(type, count);
				int i = 0;
				if (count > 0)
					foreach (JsonElement item in v.EnumerateArray())
					{
						object value = ReadValue(item, element, element.IsValueType ? Activator.CreateInstance(element) : null);
						if (type.IsArray) result[i++] = value;
						else result.Add(value);
					}
				return result;
			}
			object target = current ?? Serialization.New(type);
			return ReadObject(v, target, target.GetType());
		}
	}
}
