// Stand-in for Unity's runtime services: Time, Input, Screen, Application, Debug (Player.log) and the Android Java bridge.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	// A fixed frame step of 1/60 s; the Player advances the clocks at the end of each frame.
	public static class Time {
		internal const double Step = 1.0 / 60;
		internal static double t, real;
		internal static int frames;
		static float scale = 1;

		public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }
		public static float deltaTime => (float)(Step * scale);
		public static float smoothDeltaTime => deltaTime;
		public static float realtimeSinceStartup => (float)real;

		internal static void Advance() { t += Step * scale; real += Step; frames++; }
		internal static void Reset() { t = real = 0; frames = 0; scale = 1; }
	}

	public enum KeyCode { None, Escape, Space }

	public struct Touch {
		public Vector2 position;
	}

	// Fed by the Player's commands: keys and mouse clicks last one frame, a touch lasts until released.
	public static class Input {
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), queued = new HashSet<KeyCode>();
		static bool mouse, mouseQueued;
		static Vector3 mouseAt;
		static Touch[] m_Touches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetMouseButtonDown(int button) => button == 0 && mouse;
		public static int touchCount => m_Touches.Length;
		public static Touch[] touches => (Touch[])m_Touches.Clone();

		internal static void QueueKey(KeyCode key) => queued.Add(key);
		internal static void QueueMouse(float x, float y) { mouseQueued = true; mouseAt = new Vector3(x, y, 0); }
		internal static void SetTouch(float x, float y) => m_Touches = new[] { new Touch { position = new Vector2(x, y) } };
		internal static void Release() => m_Touches = new Touch[0];

		internal static void BeginFrame() {
			keys.UnionWith(queued);
			queued.Clear();
			if (mouseQueued) { mouse = true; mousePosition = mouseAt; mouseQueued = false; }
		}
		internal static void EndFrame() { keys.Clear(); mouse = false; }
		internal static void Reset() { EndFrame(); queued.Clear(); mouseQueued = false; Release(); mousePosition = Vector3.zero; }
	}

	public static class Screen {
		public static int width => 1280;
		public static int height => 720;
	}

	public enum SystemLanguage {
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public static class Application {
		public static int targetFrameRate = -1;
		public static string lastOpenedURL; // no browser here: OpenURL keeps and logs the URL

		public static void Quit() { Player.quit = true; }

		public static void OpenURL(string url) {
			lastOpenedURL = url;
			Debug.Log("OpenURL " + url);
		}

		// The UI culture's language (de-DE gives German); the invariant culture or no match gives Unknown.
		public static SystemLanguage systemLanguage {
			get {
				for (var c = CultureInfo.CurrentUICulture; c.Name.Length > 0; c = c.Parent)
					if (Enum.TryParse(c.EnglishName, out SystemLanguage lang)) return lang;
				return SystemLanguage.Unknown;
			}
		}

		// DRAGRACE_DATA if set, else <LocalApplicationData>/DragRace; created when used.
		public static string persistentDataPath {
			get {
				var p = Environment.GetEnvironmentVariable("DRAGRACE_DATA");
				if (string.IsNullOrEmpty(p))
					p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DragRace");
				Directory.CreateDirectory(p);
				return p;
			}
		}
	}

	// Writes to Player.log under persistentDataPath (Unity's player log), buffered: the Player flushes it.
	public static class Debug {
		static StreamWriter writer;
		static readonly HashSet<string> opened = new HashSet<string>();

		static Debug() { AppDomain.CurrentDomain.ProcessExit += (s, e) => Flush(); }

		public static void Log(object message) => Write(message);

		public static void LogError(object message) {
			Write("Error: " + message);
		}

		public static void LogException(Exception e) => LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

		static void Write(object message) {
			if (writer == null) {
				var path = Path.Combine(Application.persistentDataPath, "Player.log");
				try { writer = new StreamWriter(path, !opened.Add(path)); } // a new log per process, as Unity does
				catch (IOException) { writer = StreamWriter.Null; }
			}
			writer.WriteLine(message ?? "Null");
		}

		public static void Flush() { writer?.Flush(); }

		// Closed on Player.Reset, so the next line goes to the then current persistentDataPath.
		internal static void Close() {
			writer?.Dispose();
			writer = null;
		}
	}

	// No Java VM here: creating a Java class throws, so callers take their own fallback.
	public class AndroidJavaObject {
		protected AndroidJavaObject() { }
		public T Call<T>(string methodName, params object[] args) { throw NoVM(); }
		internal static Exception NoVM() => new Exception("AndroidJavaObject: no Java VM here");
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) { throw NoVM(); }
		public T CallStatic<T>(string methodName, params object[] args) { throw NoVM(); }
		public T GetStatic<T>(string fieldName) { throw NoVM(); }
	}
}
