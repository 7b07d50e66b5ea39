// A stand-in for Unity, written from the game's calls, not from Unity's sources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// Kept in PlayerPrefs.txt in the current folder: read when first needed, written on each Set.
	// One line a key: key, tab, whole number.
	public sealed class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.txt";
		private static Dictionary<string, int> _values;

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, int> entry in Values)
			{
				text.Append(entry.Key).Append('\t').Append(entry.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
			}
			File.WriteAllText(FileName, text.ToString());
		}

		// Forgets what was read, so the file is read again (a fresh world).
		internal static void Reset()
		{
			_values = null;
		}

		private static Dictionary<string, int> Values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, int>();
					if (File.Exists(FileName))
					{
						foreach (string line in File.ReadAllLines(FileName))
						{
							string[] parts = line.Split('\t');
							int value;
							if (parts.Length == 2 && int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
							{
								_values[parts[0]] = value;
							}
						}
					}
				}
				return _values;
			}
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
