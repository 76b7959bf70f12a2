// Stand-in for Unity 4's UnityEngine: PlayerPrefs, kept in memory and saved to <EngineHost.DataPath>/PlayerPrefs.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static readonly object gate = new object();

		static string FilePath { get { return Path.Combine(EngineHost.DataPath, "PlayerPrefs.txt"); } }

		public static bool HasKey(string key) { lock (gate) return values.ContainsKey(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		/// <summary>A value stored with another type reads as the default, as in Unity.</summary>
		static T Get<T>(string key, T defaultValue)
		{
			lock (gate)
			{
				object value;
				return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
			}
		}

		static void Set(string key, object value) { lock (gate) values[key] = value; }

		/// <summary>Writes every key to the file, one "type TAB key TAB value" line each.</summary>
		public static void Save()
		{
			var text = new StringBuilder();
			lock (gate)
			{
				foreach (KeyValuePair<string, object> pair in values)
				{
					string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
					string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
					text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
				}
			}
			Directory.CreateDirectory(EngineHost.DataPath);
			string temp = FilePath + ".tmp";
			File.WriteAllText(temp, text.ToString());
			if (File.Exists(FilePath)) File.Delete(FilePath);
			File.Move(temp, FilePath);
		}

		internal static void Load()
		{
			lock (gate)
			{
				values.Clear();
				if (!File.Exists(FilePath)) return;
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] parts = line.Split('\t');
					if (parts.Length != 3) continue;
					string key = Unescape(parts[1]), value = Unescape(parts[2]);
					if (parts[0] == "i") values[key] = int.Parse(value, CultureInfo.InvariantCulture);
					else if (parts[0] == "f") values[key] = float.Parse(value, CultureInfo.InvariantCulture);
					else values[key] = value;
				}
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			var result = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char escaped = s[++i];
					result.Append(escaped == 't' ? '\t' : escaped == 'n' ? '\n' : escaped == 'r' ? '\r' : escaped);
				}
				else result.Append(c);
			}
			return result.ToString();
		}
	}
}
