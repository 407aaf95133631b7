// Stand-in for UnityEngine (Unity engine): saved preferences, text resources, the debug log, platform and language names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public enum SystemLanguage { English = 10, Spanish = 34, Unknown = 40 }

	// Kept in a text file, one "key<TAB>type<TAB>value" a line: $STORMGUNNER_PREFS, else ~/.stormgunner/PlayerPrefs.txt.
	public sealed class PlayerPrefs
	{
		static string path;
		static Dictionary<string, object> prefs;

		public static string Path {
			get { return path ?? DefaultPath(); }
			set { path = value; prefs = null; }
		}

		static string DefaultPath() {
			string env = Environment.GetEnvironmentVariable("STORMGUNNER_PREFS");
			if (!string.IsNullOrEmpty(env)) return env;
			return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".stormgunner", "PlayerPrefs.txt");
		}

		static Dictionary<string, object> Prefs {
			get {
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (!File.Exists(Path)) return prefs;
				foreach (string line in File.ReadAllLines(Path)) {
					string[] parts = line.Split('\t');
					if (parts.Length != 3) continue;
					int i; float f;
					// Only int and float values are loaded from the file, while Unity's
					// PlayerPrefs also keeps strings.
					if (parts[1] == "int" && int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) prefs[parts[0]] = i;
					else if (parts[1] == "float" && float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out f)) prefs[parts[0]] = f;
				}
				return prefs;
			}
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			object value;
			return Prefs.TryGetValue(key, out value) && value is int ? (int) value : defaultValue;
		}
		public static float GetFloat(string key) {
			object value;
			return Prefs.TryGetValue(key, out value) && value is float ? (float) value : 0;
		}
		/// <summary>
		/// In this stub every set rewrites the whole file at once, unlike Unity, which writes only
		/// on Save or when the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Prefs[key] = value; Save(); }

		public static void Save() {
			var lines = new List<string>();
			foreach (KeyValuePair<string, object> pref in Prefs) {
				string type = pref.Value is int ? "int" : "float";
				lines.Add(pref.Key + "\t" + type + "\t" + ((IFormattable) pref.Value).ToString(type == "int" ? "D" : "R", CultureInfo.InvariantCulture));
			}
			string file = Path, dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(file));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(file + ".tmp", lines);
			File.Move(file + ".tmp", file, true);
		}
	}

	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
	}

	public sealed class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv" };

		// Resources/<path>.txt beside the game's dll, as a TextAsset named after the file; null when missing.
		public static Object Load(string path) {
			string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', System.IO.Path.DirectorySeparatorChar));
			foreach (string extension in textExtensions)
				if (File.Exists(file + extension)) return new TextAsset(File.ReadAllText(file + extension)) { name = System.IO.Path.GetFileName(file) };
			return null;
		}
	}

	// Goes to standard error only when STORMGUNNER_LOG is set: the host prints its own output.
	public sealed class Debug
	{
		static void Write(string prefix, object message) {
			if (Environment.GetEnvironmentVariable("STORMGUNNER_LOG") != null) Console.Error.WriteLine(prefix + message);
		}
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		/// <summary>
		/// This draws nothing, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) {}
	}
}
