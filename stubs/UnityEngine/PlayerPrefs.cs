// Stand-in for Unity's PlayerPrefs: kept in a JSON file that outlives the program, so that settings and the
// profile survive a restart. The environment variable PLAYERPREFS_FILE points it elsewhere; by default it is
// ~/.fernflower/PlayerPrefs.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		public const string FileVariable = "PLAYERPREFS_FILE";
		private static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
		private static readonly object gate = new object();

		public static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable(FileVariable);
				if (!string.IsNullOrEmpty(path)) return path;
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fernflower", "PlayerPrefs.json");
			}
		}

		internal static void Reload()
		{
			lock (gate)
			{
				values = new Dictionary<string, JsonElement>();
				if (File.Exists(FilePath))
					values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? values;
			}
		}

		private static void Set(string key, object value)
		{
			lock (gate) values[key] = JsonSerializer.SerializeToElement(value);
		}

		private static bool TryGet(string key, out JsonElement value)
		{
			lock (gate) return values.TryGetValue(key, out value);
		}

		public static bool HasKey(string key) { return TryGet(key, out _); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return TryGet(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return TryGet(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return TryGet(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}

		public static void DeleteKey(string key)
		{
			lock (gate) values.Remove(key);
		}

		/// <summary>
		/// Only this writes the file in this stub; Unity also writes PlayerPrefs when the
		/// application quits.
		/// </summary>
		public static void Save()
		{
			lock (gate)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
				File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
			}
		}
	}
}
