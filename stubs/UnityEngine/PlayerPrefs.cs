// Stands in for UnityEngine.PlayerPrefs: ints, floats and strings kept in PlayerPrefs.json in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> _values;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, object> Values
		{
			get
			{
				if (_values == null) Reload();
				return _values;
			}
		}

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? string.Empty);

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		/// <summary>Writes the file (every change is also written at once).</summary>
		public static void Save()
		{
			using var stream = File.Create(FilePath);
			using var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true });
			w.WriteStartObject();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				w.WriteStartObject(kv.Key);
				switch (kv.Value)
				{
					case int i: w.WriteNumber("int", i); break;
					case float f: w.WriteNumber("float", f); break;
					default: w.WriteString("string", (string)kv.Value); break;
				}
				w.WriteEndObject();
			}
			w.WriteEndObject();
		}

		static void Set(string key, object value)
		{
			// Unlike Unity, which keeps changes in memory until Save is called or the application
			// quits, each Set, DeleteKey and DeleteAll here rewrites the whole file.
			Values[key] = value;
			Save();
		}

		/// <summary>Reads the file again (Engine.Reset), e.g. after GAME_DATA_DIR changed.</summary>
		internal static void Reload()
		{
			_values = new Dictionary<string, object>();
			string path = FilePath;
			if (!File.Exists(path)) return;
			try
			{
				using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					foreach (JsonProperty v in p.Value.EnumerateObject())
						_values[p.Name] = v.Name == "int" ? v.Value.GetInt32() : v.Name == "float" ? v.Value.GetSingle() : (object)v.Value.GetString();
			}
			catch (JsonException e)
			{
				Debug.LogError("PlayerPrefs file unreadable: " + e.Message);
			}
		}
	}
}
