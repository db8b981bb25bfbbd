// Small working replacement for the TextLocalization library: a table of texts by key for the
// current language. A language file is a JSON object of key -> text. Until a file is given, the
// table is loaded from Resources "Text/<SettingData.instance.language>" (en when none is set),
// and loaded again after the language changes.
using System.Collections.Generic;
using SimpleJSON;
using SystemSettings;
using UnityEngine;

namespace TextLocalization
{
	public static class Language
	{
		static Dictionary<string, string> s_Table;
		static bool s_Hooked;

		static Dictionary<string, string> Table {
			get {
				if (s_Table == null) {
					if (!s_Hooked) { s_Hooked = true; SettingData.instance.onLanguageUpdate += () => s_Table = null; }
					s_Table = new Dictionary<string, string>();
					TextAsset file = Resources.Load("Text/" + (SettingData.instance.language ?? "en")) as TextAsset;
					if (file != null) Read(file.text, s_Table);
				}
				return s_Table;
			}
		}

		static void Read(string text, Dictionary<string, string> table) {
			if (string.IsNullOrWhiteSpace(text)) return;
			JSONClass json = (JSONClass)JSON.Parse(text);
			foreach (KeyValuePair<string, JSONNode> entry in json) table[entry.Key] = entry.Value.Value;
		}

		// The text for the key, or the key itself when the language has none.
		public static string text(string key) {
			string value;
			return key != null && Table.TryGetValue(key, out value) ? value : key;
		}

		// Replaces the table with a language file's entries.
		public static void setLanguage(string text) {
			var table = new Dictionary<string, string>();
			Read(text, table);
			s_Table = table;
		}

		// Adds a language file's entries to the table, replacing those with the same key.
		public static void appendLanguage(string text) {
			Read(text, Table);
		}
	}

	public static class StringExtensions
	{
		// "key".text() is Language.text("key").
		public static string text(this string key) { return Language.text(key); }
	}
}
