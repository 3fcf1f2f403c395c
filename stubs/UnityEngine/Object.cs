// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and the lifecycle calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		public readonly Type[] types;
		public RequireComponent(params Type[] types) { this.types = types; }
	}

	public class Object {
		string m_Name;
		internal bool destroyed;

		public string name {
			get { return this is Component c ? c.gameObject.name : m_Name; }
			set { if (this is Component c) c.gameObject.name = value; else m_Name = value; }
		}

		// A destroyed object compares equal to null and counts as false, as in Unity.
		public static bool operator ==(Object a, Object b) {
			if (a is null) return b is null || b.destroyed;
			if (b is null) return a.destroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public override bool Equals(object o) => o is null ? destroyed : ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";
		internal Object CloneRaw() => (Object)MemberwiseClone();

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) {
			if (obj && !Life.pendingDestroy.Contains(obj)) Life.pendingDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (!go) return;
			var root = go.transform.root.gameObject;
			if (root.home == null || !root.home.live || root.home == SceneManager.kept) return;
			root.home.roots.Remove(root);
			root.home = SceneManager.kept;
			SceneManager.kept.roots.Add(root);
		}

		public static T Instantiate<T>(T original) where T : Object => Life.Clone(original, null, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			Life.Clone(original, position, rotation, null);
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> comps = new List<Component>();
		internal SceneData home; // the scene of a root object; null for children
		internal bool m_Active = true;

		public Transform transform { get; }

		// Creates an active root object in the active scene.
		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			comps.Add(transform);
			home = SceneManager.target;
			home.roots.Add(this);
		}

		public bool activeSelf => m_Active;
		public bool activeInHierarchy => m_Active && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			if (m_Active == value) return;
			m_Active = value;
			Life.SyncTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type) {
			// This stub hands back the existing Transform, where Unity logs an error and returns
			// null because an object can hold only one Transform.
			if (type == typeof(Transform)) return transform;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in rc.types) if (t != null && GetComponent(t) == null) AddComponent(t);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			comps.Add(c);
			if (c is MonoBehaviour b) Life.Sync(b);
			return c;
		}

		public T GetComponent<T>() {
			foreach (var c in comps) if (c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type) {
			foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() {
			var l = new List<T>();
			foreach (var c in comps) if (c is T t) l.Add(t);
			return l.ToArray();
		}

		// Both include this object and skip inactive objects unless includeInactive, as Unity's do.
		public T GetComponentInChildren<T>(bool includeInactive = false) {
			var a = GetComponentsInChildren<T>(includeInactive);
			return a.Length > 0 ? a[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var l = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(this, includeInactive, l);
			return l.ToArray();
		}

		static void Collect<T>(GameObject go, bool inactive, List<T> l) {
			foreach (var c in go.comps) if (c is T t) l.Add(t);
			foreach (var ch in go.transform.m_Children) if (inactive || ch.gameObject.m_Active) Collect(ch.gameObject, inactive, l);
		}

		public void SendMessage(string methodName, object value) => Life.Send(this, methodName, true, value);
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component {
		[SerializeField] internal bool m_Enabled = true;

		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour b) Life.Sync(b);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, on, started; // on: OnEnable has run and OnDisable not since
		internal readonly List<Coroutine> routines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine);
		public void StopAllCoroutines() => Life.Stop(this);
	}

	// The lifecycle: message calls, activation, SendMessage, Instantiate's copy and Destroy.
	internal static class Life {
		internal static int suspended; // > 0 while a scene or prefab is being built: no lifecycle calls
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Active and in a loaded scene or the kept objects (not a prefab template).
		internal static bool Active(GameObject go) =>
			!go.destroyed && go.activeInHierarchy && go.transform.root.gameObject.home?.live == true;

		internal static void Sync(MonoBehaviour b) {
			if (suspended > 0 || b.destroyed) return;
			if (!Active(b.gameObject)) {
				Stop(b);
				if (b.on) { b.on = false; Call(b, "OnDisable"); }
				return;
			}
			if (!b.awoken) {
				b.awoken = true;
				Call(b, "Awake");
				if (b.destroyed || !Active(b.gameObject)) return;
			}
			if (b.m_Enabled != b.on) { b.on = b.m_Enabled; Call(b, b.on ? "OnEnable" : "OnDisable"); }
		}

		// Parent first, then its children in order; each component gets Awake, then OnEnable.
		internal static void SyncTree(GameObject go) {
			if (suspended > 0) return;
			foreach (var c in go.comps.ToArray()) if (c is MonoBehaviour b) Sync(b);
			foreach (var t in go.transform.m_Children.ToArray()) SyncTree(t.gameObject);
		}

		internal static void Stop(MonoBehaviour b) {
			foreach (var c in b.routines.ToArray()) c.Stop();
		}

		internal static void Call(MonoBehaviour b, string name) {
			var type = b.GetType();
			if (!messages.TryGetValue((type, name), out var m)) {
				for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
				messages[(type, name)] = m;
			}
			if (m != null && Invoke(m, b, null) is IEnumerator e) b.StartCoroutine(e);
		}

		// Exceptions from scripts are logged and the loop goes on, as in Unity.
		internal static object Invoke(MethodInfo m, object target, object[] args) {
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return null;
		}

		internal static bool Send(GameObject go, string name, bool hasArg, object arg) {
			bool any = false;
			foreach (var c in go.comps.ToArray()) {
				if (!(c is MonoBehaviour)) continue;
				MethodInfo zero = null, one = null;
				object value = null;
				for (var t = c.GetType(); one == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (var m in t.GetMethods(Declared)) {
						if (m.Name != name) continue;
						var ps = m.GetParameters();
						if (ps.Length == 0 && zero == null) zero = m;
						else if (ps.Length == 1 && hasArg && one == null && TryConvert(arg, ps[0].ParameterType, out value)) one = m;
					}
				if (one == null && zero == null) continue;
				any = true;
				if (one != null) Invoke(one, c, new[] { value }); else Invoke(zero, c, null);
			}
			if (!any) Debug.LogError("SendMessage " + name + " has no receiver!");
			return any;
		}

		/// <summary>
		/// Unlike Unity, whose SendMessage passes the value as it is, this stub converts it to fit
		/// a one-parameter receiver: a string is trimmed and parsed as an enum name (case ignored)
		/// or changed to the parameter type with the invariant culture, so "click X SetLevel 3" can
		/// reach an int parameter.
		/// </summary>
		static bool TryConvert(object v, Type t, out object r) {
			r = v;
			if (v == null) return !t.IsValueType;
			if (t.IsInstanceOfType(v)) return true;
			try {
				var s = v as string;
				r = s != null && t.IsEnum ? Enum.Parse(t, s.Trim(), true)
					: Convert.ChangeType(s != null ? s.Trim() : v, t, CultureInfo.InvariantCulture);
				return true;
			} catch (Exception) { return false; }
		}

		internal static T Clone<T>(T original, Vector3? pos, Quaternion? rot, Transform parent) where T : Object {
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) { var copy = original.CloneRaw(); copy.name = original.name + "(Clone)"; return (T)copy; }
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<Component>();
			GameObject root;
			suspended++;
			try {
				root = CopyTree(src, map, pairs);
				foreach (var c in pairs) CopyFields(c, (Component)map[c], map);
			} finally { suspended--; }
			root.name = src.name + "(Clone)";
			root.transform.localPosition = pos ?? src.transform.position;
			var r = rot ?? src.transform.rotation;
			if (r != root.transform.m_Rot) root.transform.localRotation = r; // keeps the copied euler angles otherwise
			if (parent != null) root.transform.Attach(parent);
			SyncTree(root);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject s, Dictionary<object, object> map, List<Component> pairs) {
			var g = new GameObject(s.name) { m_Active = s.m_Active };
			Transform st = s.transform, gt = g.transform;
			map[s] = g;
			map[st] = gt;
			gt.localPosition = st.localPosition;
			gt.m_Rot = st.m_Rot;
			gt.m_Euler = st.m_Euler;
			gt.localScale = st.localScale;
			foreach (var c in s.comps) {
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = g;
				g.comps.Add(n);
				map[c] = n;
				pairs.Add(c);
			}
			foreach (var ch in st.m_Children) CopyTree(ch.gameObject, map, pairs).transform.Attach(gt);
			return g;
		}

		// Public and [SerializeField] fields, as Unity serializes them; private state starts fresh.
		static void CopyFields(Component from, Component to, Dictionary<object, object> map) {
			for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(Declared)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.Name[0] == '<') continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (typeof(IDictionary).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		static object CopyValue(object v, Dictionary<object, object> map) {
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a && a.Rank == 1) {
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l) n.Add(CopyValue(e, map));
				return n;
			}
			// Any other reference value, such as an instance of a [Serializable] class, is shared
			// by the original and the copy in this stub, whereas Unity's Instantiate gives the
			// copy its own serialized copy of it.
			return v;
		}

		// messages: OnDisable, then OnDestroy for what was awoken; the Player's Reset skips them.
		internal static void DestroyNow(Object o, bool messages) {
			if (o.destroyed) return;
			if (o is GameObject go) {
				var all = new List<Component>();
				foreach (var b in go.GetComponentsInChildren<Component>(true)) all.Add(b);
				if (messages) {
					foreach (var c in all) if (c is MonoBehaviour b) { Stop(b); if (b.on) { b.on = false; Call(b, "OnDisable"); } }
					foreach (var c in all) if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
				}
				var t = go.transform;
				if (t.m_Parent != null) { t.m_Parent.m_Children.Remove(t); t.m_Parent = null; }
				else go.home?.roots.Remove(go);
				go.home = null;
				foreach (var c in all) { c.destroyed = true; c.gameObject.destroyed = true; }
			} else if (o is Component c && !(c is Transform)) {
				if (c is MonoBehaviour b && messages) {
					Stop(b);
					if (b.on) { b.on = false; Call(b, "OnDisable"); }
					if (b.awoken) Call(b, "OnDestroy");
				}
				c.gameObject.comps.Remove(c);
				c.destroyed = true;
			} else if (!(o is Component)) o.destroyed = true;
		}

		// Root objects of the loaded scene, then the kept ones.
		internal static List<GameObject> Roots() {
			var l = new List<GameObject>(SceneManager.current.roots);
			l.AddRange(SceneManager.kept.roots);
			return l;
		}

		// Every active object of the loaded scene and the kept ones, depth first.
		internal static List<GameObject> ActiveObjects() {
			var l = new List<GameObject>();
			foreach (var r in Roots()) Walk(r, l);
			return l;
		}

		static void Walk(GameObject go, List<GameObject> l) {
			if (!go.m_Active) return;
			l.Add(go);
			foreach (var c in go.transform.m_Children) Walk(c.gameObject, l);
		}
	}
}
