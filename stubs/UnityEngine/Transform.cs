// Stand-in for Unity's UnityEngine.Transform and RectTransform: the hierarchy, translation-only world positions, rotations.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Quaternion m_Rot = Quaternion.identity;
		internal Vector3 m_Euler; // the local euler angles as last set, kept like Unity's inspector hint

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		// World = parent's world + local: parent rotation and scale do not move children.
		public Vector3 position {
			get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
			set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		public Quaternion localRotation {
			get { return m_Rot; }
			set { m_Rot = value; m_Euler = value.eulerAngles; }
		}

		public Quaternion rotation {
			get { return m_Parent == null ? m_Rot : m_Parent.rotation * m_Rot; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 localEulerAngles {
			get { return m_Euler; }
			set { m_Euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); m_Rot = Quaternion.Euler(m_Euler); }
		}

		// Degrees added to the local euler angles, each wrapped to 0..360.
		public void Rotate(float xAngle, float yAngle, float zAngle) {
			localEulerAngles = m_Euler + new Vector3(xAngle, yAngle, zAngle);
		}

		static float Wrap(float a) {
			a %= 360f;
			if (a < 0) a += 360f;
			return a >= 360f ? 0f : a + 0f; // + 0 turns -0 into 0
		}

		public Transform parent {
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root {
			get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; }
		}

		public void SetParent(Transform p, bool worldPositionStays) {
			if (ReferenceEquals(p, m_Parent)) return;
			for (var t = p; t != null; t = t.m_Parent) if (ReferenceEquals(t, this)) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Attach(p);
			if (worldPositionStays) {
				position = pos;
				if (rotation != rot) rotation = rot;
			}
			Life.SyncTree(gameObject); // may activate or deactivate the moved objects
		}

		// Moves this object under p, or to the roots of its own scene when p is null; local values stay.
		internal void Attach(Transform p) {
			var go = gameObject;
			var scene = root.gameObject.home ?? SceneManager.target;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			else go.home?.roots.Remove(go);
			m_Parent = p;
			go.home = null;
			if (p != null) p.m_Children.Add(this);
			else { go.home = scene; scene.roots.Add(go); }
		}

		public Transform GetChild(int index) => m_Children[index];
		public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

		// "a/b/c": direct children by name at each step, inactive ones included.
		public Transform Find(string path) {
			var t = this;
			foreach (var part in path.Split('/')) {
				Transform next = null;
				foreach (var c in t.m_Children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
	}

	// A plain component rather than a Transform: the scripts only set its size.
	public class RectTransform : Component {
		public Vector2 sizeDelta;
	}
}
