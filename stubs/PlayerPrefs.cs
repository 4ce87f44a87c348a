// Stands in for PreviewLabs.PlayerPrefs, a small file-backed preferences library:
// a key/value store kept in one file (PlayerPrefs.txt) under Application.persistentDataPath.
// One entry a line: key, a tab, value; backslash, tab, CR and LF are escaped in both.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace PreviewLabs {

	public static class PlayerPrefs {

		private static Dictionary<string, string> values;
		private static string loadedPath;

		private static string FilePath {
			get { return Path.Combine (UnityEngine.Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		// Loaded on first use, and again when the data folder changes.
		private static Dictionary<string, string> Values {
			get {
				string path = FilePath;
				if (values == null || path != loadedPath) {
					values = new Dictionary<string, string> ();
					loadedPath = path;
					if (File.Exists (path)) {
						foreach (string line in File.ReadAllLines (path)) {
							int tab = line.IndexOf ('\t');
							if (tab >= 0)
								values [Unescape (line.Substring (0, tab))] = Unescape (line.Substring (tab + 1));
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey (string key) {
			return Values.ContainsKey (key);
		}

		public static int GetInt (string key) {
			return GetInt (key, 0);
		}

		public static int GetInt (string key, int defaultValue) {
			string s;
			int v;
			if (Values.TryGetValue (key, out s) && int.TryParse (s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
				return v;
			return defaultValue;
		}

		public static void SetInt (string key, int value) {
			Values [key] = value.ToString (CultureInfo.InvariantCulture);
		}

		public static float GetFloat (string key) {
			return GetFloat (key, 0f);
		}

		public static float GetFloat (string key, float defaultValue) {
			string s;
			float v;
			if (Values.TryGetValue (key, out s) && float.TryParse (s, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
				return v;
			return defaultValue;
		}

		public static void SetFloat (string key, float value) {
			Values [key] = value.ToString ("R", CultureInfo.InvariantCulture);
		}

		public static string GetString (string key) {
			return GetString (key, "");
		}

		public static string GetString (string key, string defaultValue) {
			string s;
			return Values.TryGetValue (key, out s) ? s : defaultValue;
		}

		public static void SetString (string key, string value) {
			Values [key] = value ?? "";
		}

		// Writes every entry to the file, creating the folder.
		public static void Flush () {
			Dictionary<string, string> all = Values;
			Directory.CreateDirectory (Path.GetDirectoryName (loadedPath));
			StringBuilder sb = new StringBuilder ();
			foreach (KeyValuePair<string, string> e in all)
				sb.Append (Escape (e.Key)).Append ('\t').Append (Escape (e.Value)).Append ('\n');
			File.WriteAllText (loadedPath, sb.ToString ());
		}

		private static string Escape (string s) {
			return s.Replace ("\\", "\\\\").Replace ("\t", "\\t").Replace ("\r", "\\r").Replace ("\n", "\\n");
		}

		private static string Unescape (string s) {
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < s.Length; i++) {
				char c = s [i];
				if (c == '\\' && i + 1 < s.Length) {
					char n = s [++i];
					sb.Append (n == 't' ? '\t' : n == 'r' ? '\r' : n == 'n' ? '\n' : n);
				} else {
					sb.Append (c);
				}
			}
			return sb.ToString ();
		}
	}
}
