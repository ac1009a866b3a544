// Stands in for SmartLocalization's LanguageManager: the English texts, read from Resources/Localization/English.txt beside the game.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
	/// <summary>
	/// The language table. Loaded once from Resources/Localization/English.txt in the folder of the running
	/// program (AppContext.BaseDirectory): one "Key=Text" a line, "\n" in a text for a line break, lines starting
	/// with '#' and blank lines skipped.
	/// </summary>
	public class LanguageManager
	{
		static LanguageManager _instance;
		readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

		/// <summary>The manager, loading the table on first use.</summary>
		public static LanguageManager Instance
		{
			get
			{
				if (_instance == null) _instance = new LanguageManager(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", "English.txt"));
				return _instance;
			}
		}

		LanguageManager(string path)
		{
			if (!File.Exists(path))
			{
				Debug.LogError("[LanguageManager] Language table not found: " + path);
				return;
			}
			foreach (string line in File.ReadAllLines(path))
			{
				if (line.Length == 0 || line[0] == '#') continue;
				int eq = line.IndexOf('=');
				if (eq <= 0) continue;
				_texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
			}
		}

		/// <summary>The text of the key; null (with a warning) when the table has no such key.</summary>
		public string GetTextValue(string key)
		{
			string text;
			if (key != null && _texts.TryGetValue(key, out text)) return text;
			Debug.LogWarning("[LanguageManager] No text for key: " + key);
			return null;
		}
	}
}
