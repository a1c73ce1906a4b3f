// Stand-in for Unity's Application: data folders from SLOTH_DATA_PATH (else ~/.cosmic-sloth), language from the current culture; URLs and screenshots go to the log.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		/// <summary>
		/// Both values are fixed in this stub, while Unity reports isPlaying false and isEditor
		/// true in the Editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }

		// Read on every call, so a test may point it elsewhere; the folder is created when missing.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("SLOTH_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
					if (string.IsNullOrEmpty(home))
						home = Environment.GetEnvironmentVariable("HOME") ?? Directory.GetCurrentDirectory();
					path = Path.Combine(home, ".cosmic-sloth");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// The game's own data folder: a "Data" folder beside the saves (nothing ships there).
		public static string dataPath
		{
			get
			{
				string path = Path.Combine(persistentDataPath, "Data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string version
		{
			get
			{
				// Unity takes the version from the project's player settings; this stub reads
				// SLOTH_VERSION and falls back to 1.0.
				string v = Environment.GetEnvironmentVariable("SLOTH_VERSION");
				return string.IsNullOrEmpty(v) ? "1.0" : v;
			}
		}

		public static SystemLanguage systemLanguage { get { return LanguageOf(CultureInfo.CurrentCulture); } }

		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url)
		{
			Debug.Log("[Application] open URL: " + url);
		}

		// There is no picture to take: writes a blank PNG of the screen's size (superSize is only logged; a bigger blank says nothing more).
		public static void CaptureScreenshot(string filename, int superSize)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			var shot = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
			File.WriteAllBytes(path, shot.EncodeToPNG());
			Debug.Log("[Application] screenshot (blank " + Screen.width + "x" + Screen.height + ", asked at x" + superSize + ") saved: " + path);
		}

		static SystemLanguage LanguageOf(CultureInfo culture)
		{
			string name = culture.Name;
			// A language without a case here, such as Hungarian, gives Unknown, though Unity's
			// SystemLanguage has a value for it.
			switch (culture.TwoLetterISOLanguageName)
			{
				case "af": return SystemLanguage.Afrikaans;
				case "ar": return SystemLanguage.Arabic;
				case "eu": return SystemLanguage.Basque;
				case "be": return SystemLanguage.Belarusian;
				case "bg": return SystemLanguage.Bulgarian;
				case "ca": return SystemLanguage.Catalan;
				case "zh":
					if (name.Contains("Hant") || name.EndsWith("TW") || name.EndsWith("HK") || name.EndsWith("MO"))
						return SystemLanguage.ChineseTraditional;
					return SystemLanguage.ChineseSimplified;
				case "cs": return SystemLanguage.Czech;
				case "da": return SystemLanguage.Danish;
				case "nl": return SystemLanguage.Dutch;
				case "en": return SystemLanguage.English;
				case "et": return SystemLanguage.Estonian;
				case "fo": return SystemLanguage.Faroese;
				case "fi": return SystemLanguage.Finnish;
				case "fr": return SystemLanguage.French;
				case "de": return SystemLanguage.German;
				case "el": return SystemLanguage.Greek;
				case "he": return SystemLanguage.Hebrew;
				case "is": return SystemLanguage.Icelandic;
				case "id": return SystemLanguage.Indonesian;
				case "it": return SystemLanguage.Italian;
				case "ja": return SystemLanguage.Japanese;
				case "ko": return SystemLanguage.Korean;
				case "lv": return SystemLanguage.Latvian;
				case "lt": return SystemLanguage.Lithuanian;
				case "nb":
				case "nn":
				case "no": return SystemLanguage.Norwegian;
				case "pl": return SystemLanguage.Polish;
				case "pt": return SystemLanguage.Portuguese;
				case "ro": return SystemLanguage.Romanian;
				case "ru": return SystemLanguage.Russian;
				case "sr":
				case "hr":
				case "bs": return SystemLanguage.SerboCroatian;
				case "sk": return SystemLanguage.Slovak;
				case "sl": return SystemLanguage.Slovenian;
				case "es": return SystemLanguage.Spanish;
				case "sv": return SystemLanguage.Swedish;
				case "th": return SystemLanguage.Thai;
				case "tr": return SystemLanguage.Turkish;
				case "uk": return SystemLanguage.Ukrainian;
				case "vi": return SystemLanguage.Vietnamese;
				default: return SystemLanguage.Unknown;
			}
		}
	}
}
