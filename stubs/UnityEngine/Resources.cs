// Stand-in for Unity's Resources (registered prefabs and files under Resources/), TextAsset and PlayerPrefs (a file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class TextAsset : Object {
		internal TextAsset(byte[] data) { bytes = data; }

		public byte[] bytes { get; }
	}

	public static class Resources {
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly SceneData templates = new SceneData("prefabs", false);

		// Builds a prefab with the lifecycle suspended and keeps its root as a template: never awoken,
		// never in a scene, only copied by Instantiate.
		public static void RegisterPrefab(string path, Func<GameObject> build) {
			var scratch = new SceneData(path, false);
			var previous = SceneManager.building;
			GameObject root = null;
			SceneManager.building = scratch;
			Life.suspended++;
			try {
				root = build();
				if (root != null && root.transform.parent != null) root.transform.Attach(null);
			} catch (Exception e) {
				Debug.LogException(e);
			} finally {
				Life.suspended--;
				SceneManager.building = previous;
			}
			if (!root) return;
			root.home.roots.Remove(root);
			foreach (var left in scratch.roots.ToArray()) Life.DestroyNow(left, false);
			root.home = templates;
			templates.roots.Add(root);
			prefabs[path] = root;
		}

		// A registered prefab, else a file under Resources/ beside the program (path without extension)
		// as a TextAsset, else null.
		public static Object Load(string path) {
			if (prefabs.TryGetValue(path, out var prefab) && prefab) return prefab;
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			var leaf = Path.GetFileName(path);
			if (Directory.Exists(dir))
				foreach (var f in Directory.GetFiles(dir))
					if (string.Equals(Path.GetFileNameWithoutExtension(f), leaf, StringComparison.OrdinalIgnoreCase))
						return new TextAsset(File.ReadAllBytes(f)) { name = leaf };
			return null;
		}

		public static Object Load(string path, Type systemTypeInstance) {
			var o = Load(path);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
	}

	// Kept in PlayerPrefs.txt under persistentDataPath, read on first use and written by Save (CommonScript saves after each change).
	public static class PlayerPrefs {
		static Dictionary<string, object> data;
		static string file;
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		static Dictionary<string, object> Data {
			get {
				if (data != null) return data;
				data = new Dictionary<string, object>();
				file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (!File.Exists(file)) return data;
				foreach (var line in File.ReadAllLines(file)) {
					var p = line.Split('\t');
					if (p.Length != 3) continue;
					string key = Unescape(p[1]), v = Unescape(p[2]);
					if (p[0] == "i" && int.TryParse(v, NumberStyles.Integer, Inv, out int i)) data[key] = i;
					else if (p[0] == "f" && float.TryParse(v, NumberStyles.Float, Inv, out float f)) data[key] = f;
					else if (p[0] == "s") data[key] = v;
				}
				return data;
			}
		}

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

		static void Set(string key, object value) { Data[key] = value; }

		// Written to a temporary file and moved over the old one, so a crash leaves one or the other.
		public static void Save() {
			var sb = new StringBuilder();
			foreach (var kv in Data)
				sb.Append(kv.Value is int ? "i\t" : kv.Value is float ? "f\t" : "s\t").Append(Escape(kv.Key)).Append('\t')
					.Append(Escape(Convert.ToString(kv.Value, Inv))).Append('\n');
			File.WriteAllText(file + ".tmp", sb.ToString());
			File.Move(file + ".tmp", file, true);
		}

		// Player.Reset drops the copy in memory: the next use reads the file again, as after a restart.
		internal static void Drop() { data = null; }

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

		static string Unescape(string s) {
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
