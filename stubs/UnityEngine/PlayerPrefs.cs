// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in a JSON file (FilePath) that survives a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>
		/// The prefs sit in a JSON file under the local application data folder rather than where
		/// Unity keeps them (the registry on Windows).
		/// </summary>
		static string s_FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PxTapRPG", "PlayerPrefs.json");
		static Dictionary<string, object> s_Values;

		// Stand-in only: the file that keeps the prefs; setting it reloads from the new file.
		public static string FilePath { get { return s_FilePath; } set { s_FilePath = value; s_Values = null; } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, object>();
				if (File.Exists(s_FilePath))
				{
					using (var doc = JsonDocument.Parse(File.ReadAllText(s_FilePath)))
					{
						foreach (var section in doc.RootElement.EnumerateObject())
							foreach (var p in section.Value.EnumerateObject())
							{
								if (section.Name == "int") s_Values[p.Name] = p.Value.GetInt32();
								else if (section.Name == "float") s_Values[p.Name] = p.Value.GetSingle();
								else if (section.Name == "string") s_Values[p.Name] = p.Value.GetString();
							}
					}
				}
				return s_Values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		/// <summary>
		/// Each setter and DeleteKey/DeleteAll rewrites the whole file at once, whereas Unity keeps
		/// changes in memory until Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		public static void Save()
		{
			var dir = Path.GetDirectoryName(s_FilePath);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			using (var stream = new MemoryStream())
			{
				using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
				{
					w.WriteStartObject();
					foreach (var section in new[] { "int", "float", "string" })
					{
						w.WriteStartObject(section);
						foreach (var p in Values)
						{
							if (section == "int" && p.Value is int i) w.WriteNumber(p.Key, i);
							else if (section == "float" && p.Value is float f) w.WriteNumber(p.Key, f);
							else if (section == "string" && p.Value is string s) w.WriteString(p.Key, s);
						}
						w.WriteEndObject();
					}
					w.WriteEndObject();
				}
				File.WriteAllBytes(s_FilePath, stream.ToArray());
			}
		}
	}
}
