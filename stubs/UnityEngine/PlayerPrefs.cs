// Stand-in for Unity's PlayerPrefs: keys kept in <persistentDataPath>/playerprefs.json, read on first use and written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Changes reach the file as soon as they are made, unlike Unity, which keeps them in memory
	/// until Save or until the application quits; calling Save here only writes the same contents
	/// again.
	/// </summary>
	public sealed class PlayerPrefs
	{
		// Values are int, float or string; the file keeps them in three sections so each reads back as its own type.
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string filePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				string path = filePath;
				if (values == null || loadedFrom != path)
				{
					values = Read(path);
					loadedFrom = path;
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				Save();
		}

		public static void Save()
		{
			var sections = new Dictionary<string, Dictionary<string, object>>
			{
				{ "ints", new Dictionary<string, object>() },
				{ "floats", new Dictionary<string, object>() },
				{ "strings", new Dictionary<string, object>() },
			};
			foreach (var pair in Values)
			{
				string section = pair.Value is int ? "ints" : pair.Value is float ? "floats" : "strings";
				sections[section][pair.Key] = pair.Value;
			}
			var options = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			File.WriteAllText(filePath, JsonSerializer.Serialize(sections, options));
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		static Dictionary<string, object> Read(string path)
		{
			var result = new Dictionary<string, object>();
			if (!File.Exists(path))
				return result;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
			{
				JsonElement section;
				if (doc.RootElement.TryGetProperty("ints", out section))
					foreach (JsonProperty p in section.EnumerateObject())
						result[p.Name] = p.Value.GetInt32();
				if (doc.RootElement.TryGetProperty("floats", out section))
					foreach (JsonProperty p in section.EnumerateObject())
						result[p.Name] = p.Value.GetSingle();
				if (doc.RootElement.TryGetProperty("strings", out section))
					foreach (JsonProperty p in section.EnumerateObject())
						result[p.Name] = p.Value.GetString();
			}
			return result;
		}
	}
}
