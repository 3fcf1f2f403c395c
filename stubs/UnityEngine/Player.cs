// Stand-in for the Unity player: coroutines, the frame loop, and the typed commands that drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class YieldInstruction { }

	// Waits on scaled time.
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		MonoBehaviour owner;
		object wait;
		double until;
		int frame;
		internal bool done;

		// Runs at once up to the first yield; an inactive object logs an error and gets a finished one.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
			var c = new Coroutine { done = true };
			if (routine == null) return c;
			if (!Life.Active(owner.gameObject)) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return c;
			}
			c.done = false;
			c.owner = owner;
			c.stack.Push(routine);
			owner.routines.Add(c);
			Player.routines.Add(c);
			c.Step();
			return c;
		}

		// Never in the frame that it yielded in.
		internal bool Ready() {
			if (frame == Time.frames) return false;
			if (wait is WaitForSeconds) return Time.t >= until - 1e-6;
			if (wait is Coroutine c) return c.done;
			if (wait is AsyncOperation op) return op.isDone;
			return true;
		}

		// A yielded IEnumerator runs nested; when it ends its parent goes on at once.
		internal void Step() {
			frame = Time.frames;
			while (!done) {
				var it = stack.Peek();
				bool more;
				try { more = it.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Stop(); return; }
				if (done) return;
				if (!more) {
					stack.Pop();
					if (stack.Count == 0) Finish();
					continue;
				}
				wait = it.Current;
				if (wait is IEnumerator nested) { stack.Push(nested); continue; }
				if (wait is WaitForSeconds w) until = Time.t + w.seconds;
				return;
			}
		}

		internal void Stop() {
			done = true;
			owner?.routines.Remove(this);
		}

		// Coroutines waiting on this one go on in the same frame, as Unity's do.
		void Finish() {
			Stop();
			foreach (var c in Player.routines.ToArray()) if (c.wait == this && !c.done) c.Step();
		}
	}

	// The frame loop and the start's commands. All engine state is static: one player per process.
	public static class Player {
		internal static bool inFrame;
		internal static readonly List<Coroutine> routines = new List<Coroutine>();

		// Set by Application.Quit or the quit command; Frames and Run stop then.
		public static bool quit { get; internal set; }

		// The restart: everything destroyed (no messages), clocks, input and quit cleared, PlayerPrefs
		// re-read on next use, the log flushed; the registered scenes and prefabs stay.
		public static void Reset() {
			foreach (var r in Life.Roots()) Life.DestroyNow(r, false);
			Life.pendingDestroy.Clear();
			Life.suspended = 0;
			routines.Clear();
			SceneManager.Reset();
			Time.Reset();
			Input.Reset();
			Random.InitState(Random.DefaultSeed);
			quit = false;
			inFrame = false;
			Application.lastOpenedURL = null;
			PlayerPrefs.Drop();
			Debug.Close();
		}

		public static void Frames(int n) {
			for (int i = 0; i < n && !quit; i++) Frame();
		}

		// Input; Start then Update for enabled behaviours of active objects; Rigidbody moves; coroutines;
		// then the end of the frame: destroys, a pending scene load, and the clocks.
		public static void Frame() {
			if (inFrame) return;
			inFrame = true;
			try {
				Input.BeginFrame();
				var behaviours = new List<MonoBehaviour>();
				var bodies = new List<Rigidbody>();
				foreach (var go in Life.ActiveObjects())
					foreach (var c in go.comps) {
						if (c is MonoBehaviour b) behaviours.Add(b);
						else if (c is Rigidbody rb) bodies.Add(rb);
					}
				foreach (var b in behaviours)
					if (b.on && !b.started && !b.destroyed) { b.started = true; Life.Call(b, "Start"); }
				foreach (var b in behaviours)
					if (b.on && b.started && !b.destroyed) Life.Call(b, "Update");
				foreach (var rb in bodies)
					if (rb && rb.gameObject.activeInHierarchy) rb.transform.position += rb.velocity * Time.deltaTime;
				for (int i = 0, n = routines.Count; i < n; i++)
					if (!routines[i].done && routines[i].Ready()) routines[i].Step();
				routines.RemoveAll(c => c.done);
				while (Life.pendingDestroy.Count > 0) {
					var list = Life.pendingDestroy.ToArray();
					Life.pendingDestroy.Clear();
					foreach (var o in list) Life.DestroyNow(o, true);
				}
				SceneManager.LoadPending();
				Input.EndFrame();
				Time.Advance();
			} finally {
				inFrame = false;
			}
		}

		// "a/b/c" from a root of the loaded scene or the kept objects, inactive ones included;
		// "Name[2]" picks the third object of that name at that step.
		public static GameObject Find(string path) {
			if (string.IsNullOrEmpty(path)) return null;
			List<Transform> level = new List<Transform>();
			foreach (var r in Life.Roots()) level.Add(r.transform);
			Transform cur = null;
			foreach (var part in path.Split('/')) {
				string name = part;
				int index = 0, b = part.LastIndexOf('[');
				if (b > 0 && part.EndsWith("]") && int.TryParse(part.Substring(b + 1, part.Length - b - 2), out index)) name = part.Substring(0, b);
				else index = 0;
				cur = null;
				foreach (var t in level) if (t.name == name && index-- == 0) { cur = t; break; }
				if (cur == null) return null;
				level = cur.m_Children;
			}
			return cur.gameObject;
		}

		// One command; returns what it prints: "" for most, a line starting with "error:" when it fails.
		public static string Command(string line) {
			line = (line ?? "").Trim();
			if (line.Length == 0 || line[0] == '#') return "";
			int sp = line.IndexOf(' ');
			string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			try {
				switch (cmd) {
					case "frames":
						if (!int.TryParse(rest, out int n) || n < 0) return "error: frames needs a count";
						Frames(n);
						return "";
					case "click": return Click(rest);
					case "key":
						if (!Enum.TryParse(rest, true, out KeyCode key) || !Enum.IsDefined(key)) return "error: unknown key " + rest;
						Input.QueueKey(key);
						return "";
					case "mouse":
					case "touch":
						var xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
						if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
							|| !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
							return "error: " + cmd + " needs X Y";
						if (cmd == "mouse") Input.QueueMouse(x, y); else Input.SetTouch(x, y);
						return "";
					case "release": Input.Release(); return "";
					case "show": return Show(rest);
					case "where": return Where(rest);
					case "quit": quit = true; return "";
					default: return "error: unknown command " + cmd;
				}
			} catch (Exception e) {
				return "error: " + e.Message;
			}
		}

		// Reads commands until the input ends, quit, or Application.Quit; prints each one's output.
		public static void Run(TextReader input, TextWriter output) {
			string line;
			while (!quit && (line = input.ReadLine()) != null) {
				var o = Command(line);
				if (o.Length > 0) output.WriteLine(o);
			}
			Debug.Flush();
			output.Flush();
		}

		// A path may hold spaces: the longest run of words that names an object wins ("quotes" work too).
		static GameObject Resolve(string text, out string rest) {
			rest = "";
			if (text.StartsWith("\"")) {
				int q = text.IndexOf('"', 1);
				if (q < 0) return null;
				rest = text.Substring(q + 1).Trim();
				return Find(text.Substring(1, q - 1));
			}
			var words = text.Split(' ');
			for (int k = words.Length; k > 0; k--) {
				var go = Find(string.Join(" ", words, 0, k));
				if (go != null) { rest = string.Join(" ", words, k, words.Length - k).Trim(); return go; }
			}
			return null;
		}

		// With a method: SendMessage(method[, rest of the line]), as a tk2d button does; without: the
		// IPointerClickHandlers. A hidden object can't be clicked.
		static string Click(string text) {
			var go = Resolve(text, out var rest);
			if (go == null) return "error: no object " + text;
			if (!Life.Active(go)) return "error: inactive object " + text;
			if (rest.Length == 0) {
				var handlers = go.GetComponents<IPointerClickHandler>();
				if (handlers.Length == 0) return "error: no click handler on " + go.name;
				foreach (var h in handlers) {
					try { h.OnPointerClick(new PointerEventData()); }
					catch (Exception e) { Debug.LogException(e); }
				}
				return "";
			}
			int sp = rest.IndexOf(' ');
			bool sent = sp < 0 ? Life.Send(go, rest, false, null) : Life.Send(go, rest.Substring(0, sp), true, rest.Substring(sp + 1).Trim());
			return sent ? "" : "error: SendMessage " + (sp < 0 ? rest : rest.Substring(0, sp)) + " has no receiver!";
		}

		// name position=(x, y, z) euler=(x, y, z) scale=(x, y, z) [dimensions=(w, h)]: world position, local angles and scale.
		static string Where(string text) {
			var go = Resolve(text, out var rest);
			if (go == null || rest.Length > 0) return "error: no object " + text;
			if (!Life.Active(go)) return "error: inactive object " + text;
			var t = go.transform;
			var line = go.name + " position=" + t.position + " euler=" + t.localEulerAngles + " scale=" + t.localScale;
			var sliced = go.GetComponent<tk2dSlicedSprite>();
			return sliced ? line + " dimensions=" + sliced.dimensions : line;
		}

		static string Show(string path) {
			var sb = new StringBuilder();
			if (path.Length == 0) {
				foreach (var r in Life.Roots()) Show(r, 0, sb);
			} else {
				var go = Resolve(path, out var rest);
				if (go == null || rest.Length > 0) return "error: no object " + path;
				if (go.activeInHierarchy) Show(go, 0, sb);
			}
			return sb.ToString().TrimEnd('\n');
		}

		// name "text" sprite=<name> color=(r, g, b, a) | paint=(r, g, b, a); two spaces per level.
		static void Show(GameObject go, int depth, StringBuilder sb) {
			if (!go.m_Active) return;
			sb.Append(' ', depth * 2).Append(go.name);
			var mesh = go.GetComponent<tk2dTextMesh>();
			if (mesh) Quote(sb, mesh.text);
			var text = go.GetComponent<UI.Text>();
			if (text) Quote(sb, text.text);
			var sprite = go.GetComponent<tk2dBaseSprite>();
			var renderer = go.GetComponent<MeshRenderer>();
			if (sprite) sb.Append(" sprite=").Append(sprite.spriteName ?? "-").Append(" color=").Append(Format(sprite.color));
			else if (renderer) sb.Append(" paint=").Append(Format(renderer.paint));
			sb.Append('\n');
			foreach (var c in go.transform.m_Children) Show(c.gameObject, depth + 1, sb);
		}

		static void Quote(StringBuilder sb, string s) =>
			sb.Append(" \"").Append((s ?? "").Replace("\r", "").Replace("\n", "\\n")).Append('"');

		static string Format(Color c) =>
			string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2}, {3:F2})", c.r, c.g, c.b, c.a);
	}
}
