// Stand-in for Unity's scene management: scenes are built in code by builders registered by name.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	// The root objects of a scene, of the kept (DontDestroyOnLoad) objects, or of the prefab templates (not live).
	internal sealed class SceneData {
		internal readonly string name;
		internal readonly bool live;
		internal readonly List<GameObject> roots = new List<GameObject>();
		internal SceneData(string name, bool live) { this.name = name; this.live = live; }
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; private set; }
		internal void Done() { isDone = true; }
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		internal SceneData data;

		public string name => data?.name;
	}

	public static class SceneManager {
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<AsyncOperation> waiting = new List<AsyncOperation>();
		static string pending;
		static bool loading;
		internal static SceneData current = new SceneData("", true), kept = new SceneData("DontDestroyOnLoad", true);
		internal static SceneData building; // a prefab being built
		internal static SceneData target => building ?? current; // where new objects go

		// The start registers each scene's builder: it creates the scene's objects with the lifecycle suspended.
		public static void Register(string name, Action build) { builders[name] = build; }

		public static Scene GetActiveScene() => new Scene { data = current };

		public static Scene GetSceneAt(int index) {
			if (index != 0) throw new ArgumentException("Invalid scene index " + index);
			return GetActiveScene();
		}

		// At the end of the frame when called during one, else at once.
		public static void LoadScene(string sceneName) {
			if (!Known(sceneName)) return;
			if (Player.inFrame || loading) pending = sceneName; else Load(sceneName);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) {
			if (!Known(sceneName)) return null;
			var op = new AsyncOperation();
			waiting.Add(op);
			LoadScene(sceneName);
			return op;
		}

		static bool Known(string name) {
			if (name != null && builders.ContainsKey(name)) return true;
			Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
			return false;
		}

		internal static void LoadPending() {
			if (pending == null) return;
			var name = pending;
			pending = null;
			Load(name);
		}

		// Destroys the loaded scene's objects (not the kept ones), builds the new scene, then awakens it
		// parent first, siblings in order.
		static void Load(string name) {
			loading = true;
			try {
				foreach (var r in current.roots.ToArray()) Life.DestroyNow(r, true);
				current = new SceneData(name, true);
				Life.suspended++;
				try { builders[name](); }
				catch (Exception e) { Debug.LogException(e); }
				finally { Life.suspended--; }
				foreach (var r in Life.Roots()) Life.SyncTree(r);
			} finally { loading = false; }
			foreach (var op in waiting) op.Done();
			waiting.Clear();
			if (!Player.inFrame) LoadPending(); // a load asked for while this one ran
		}

		internal static void Reset() {
			current = new SceneData("", true);
			kept = new SceneData("DontDestroyOnLoad", true);
			building = null;
			loading = false;
			pending = null;
			waiting.Clear();
		}
	}
}
