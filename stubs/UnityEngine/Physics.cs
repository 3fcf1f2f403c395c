// Stand-in for Unity's physics, plain: Rigidbody velocity, wheel colliders, and raycasts against axis-aligned boxes.
using System;

namespace UnityEngine {
	// The Player moves the transform by velocity * deltaTime each frame, after the Updates.
	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;

		public void AddForceAtPosition(Vector3 force, Vector3 position) { velocity += force / mass * Time.deltaTime; }
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	// An axis-aligned box at position + center, its size scaled by localScale (rotation ignored).
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class WheelCollider : Collider {
		public float motorTorque, steerAngle;

		public void GetWorldPose(out Vector3 pos, out Quaternion quat) {
			pos = transform.position;
			quat = transform.rotation;
		}
	}

	public struct RaycastHit {
		public Vector3 point, normal;
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);

		// The nearest enabled box collider on an active object that the ray enters (a ray starting inside misses it).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (var go in Life.ActiveObjects())
				foreach (var c in go.comps) {
					if (!(c is BoxCollider box) || !box.enabled) continue;
					Vector3 scale = box.transform.localScale, mid = box.transform.position + box.center, normal = Vector3.zero;
					float tIn = float.NegativeInfinity, tOut = float.PositiveInfinity;
					bool miss = false;
					for (int i = 0; i < 3 && !miss; i++) {
						float half = Math.Abs(box.size[i] * scale[i]) / 2, lo = mid[i] - half, hi = mid[i] + half;
						float o = ray.origin[i], d = ray.direction[i];
						if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
						float t1 = (lo - o) / d, t2 = (hi - o) / d;
						if (t1 > t2) { var s = t1; t1 = t2; t2 = s; }
						if (t1 > tIn) { tIn = t1; normal = Vector3.zero; normal[i] = d > 0 ? -1 : 1; }
						tOut = Math.Min(tOut, t2);
					}
					if (miss || tIn > tOut || tIn < 0 || tIn > maxDistance) continue;
					found = true;
					maxDistance = tIn;
					hitInfo = new RaycastHit { point = ray.GetPoint(tIn), normal = normal };
				}
			return found;
		}
	}
}
