// Stands in for PreviewLabs.PlayerPrefs, a small file-backed preferences library:
// a key/value store kept in one file (PlayerPrefs.txt) under Application.persistentDataPath,
// one entry a line: key, a tab, value.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace PreviewLabs {

	public static class PlayerPrefs {

		private static Dictionary<string, string> values;
		private static string loadedPath;

		// Loaded on first use, and again when the data folder changes.
		private static Dictionary<string, string> Values {
			get {
				string path = Path.Combine (UnityEngine.Application.persistentDataPath, "PlayerPrefs.txt");
				if (values == null || path != loadedPath) {
					values = new Dictionary<string, string> ();
					loadedPath = path;
					if (File.Exists (path)) {
						foreach (string line in File.ReadAllLines (path)) {
							string[] entry = line.Split ('\t');
							values [entry [0]] = entry [1];
						}
					}
				}
				return values;
			}
		}

		public static int GetInt (string key) {
			return GetInt (key, 0);
		}

		public static int GetInt (string key, int defaultValue) {
			string value;
			return Values.TryGetValue (key, out value) ? int.Parse (value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Values [key] = value.ToString (CultureInfo.InvariantCulture);
		}

		// Writes every entry to the file, creating the folder.
		public static void Flush () {
			Dictionary<string, string> all = Values;
			Directory.CreateDirectory (Path.GetDirectoryName (loadedPath));
			File.WriteAllLines (loadedPath, all.Select (e => e.Key + "\t" + e.Value));
		}
	}
}
