// A stand-in for Unity, written from the game's calls, not from Unity's sources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// Kept in PlayerPrefs.txt in the current folder: read when first needed, written on each Set.
	// One line a key: kind (i, f or s), tab, key, tab, value (tabs, new lines and \ escaped).
	public sealed class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.txt";
		private static Dictionary<string, object> _values;

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? "");
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void Save()
		{
			Write();
		}

		// Forgets what was read, so the file is read again (a fresh world).
		internal static void Reset()
		{
			_values = null;
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (_values == null)
				{
					_values = Read();
				}
				return _values;
			}
		}

		private static void Set(string key, object value)
		{
			Values[key] = value;
			Write();
		}

		private static Dictionary<string, object> Read()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			if (!File.Exists(FileName))
			{
				return values;
			}
			foreach (string line in File.ReadAllLines(FileName))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Unescape(parts[1]);
				string text = Unescape(parts[2]);
				int i;
				float f;
				if (parts[0] == "i" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
				{
					values[key] = i;
				}
				else if (parts[0] == "f" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
				{
					values[key] = f;
				}
				else if (parts[0] == "s")
				{
					values[key] = text;
				}
			}
			return values;
		}

		private static void Write()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> entry in Values)
			{
				string kind = entry.Value is int ? "i" : entry.Value is float ? "f" : "s";
				string value = entry.Value is float ? ((float)entry.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(entry.Value, CultureInfo.InvariantCulture);
				text.Append(kind).Append('\t').Append(Escape(entry.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(FileName, text.ToString());
		}

		private static string Escape(string text)
		{
			return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string text)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '\\' && i + 1 < text.Length)
				{
					i++;
					result.Append(text[i] == 't' ? '\t' : text[i] == 'n' ? '\n' : text[i] == 'r' ? '\r' : text[i]);
				}
				else
				{
					result.Append(text[i]);
				}
			}
			return result.ToString();
		}
	}

	// Resources.Load(name): the text file Resources/<name>.txt beside the program, or null.
	public sealed class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file))
			{
				return null;
			}
			TextAsset asset = new TextAsset(File.ReadAllText(file));
			asset.name = Path.GetFileName(path);
			return asset;
		}
	}
}
