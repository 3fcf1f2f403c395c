// Stand-in for Unity's audio, rendering, camera and UI bits: plain state, no sound device and no drawing.
using System;

namespace UnityEngine {
	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public float volume = 1;
		public AudioClip clip;
		public bool loop;

		public void Play() { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { Debug.Log("PlayOneShot " + (clip ? clip.name : "null")); }
	}

	public class Material : Object {
		public Color color = Color.white;

		public Material() { }
		public Material(Material source) { color = source.color; name = source.name; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		Material own;

		// Like Unity's: the first access gives this renderer its own copy of the shared material.
		public Material material {
			get {
				if (own == null) own = sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
				return own;
			}
		}
		internal Color paint => sharedMaterial != null ? sharedMaterial.color : Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class Sprite : Object { }

	public class ParticleSystem : Component { }

	public class Texture : Object { }

	public class RenderTexture : Texture {
		public RenderTexture(int width, int height, int depth) { }
	}

	public enum RenderingPath { UsePlayerSettings = -1, VertexLit }

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public RenderTexture targetTexture;

		// The first active, enabled camera: the loaded scene's roots in order, depth first, then the kept objects.
		public static Camera main {
			get {
				foreach (var go in Life.ActiveObjects())
					foreach (var c in go.comps) if (c is Camera cam && cam.enabled) return cam;
				return null;
			}
		}

		// From the camera's position through the screen point of a perspective view with vertical
		// angle fieldOfView; the centre of the screen is straight ahead.
		public Ray ScreenPointToRay(Vector3 pos) {
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360), aspect = (float)Screen.width / Screen.height;
			var dir = new Vector3((2 * pos.x / Screen.width - 1) * tan * aspect, (2 * pos.y / Screen.height - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * dir);
		}
	}
}

namespace UnityEngine.UI {
	[RequireComponent(typeof(RectTransform))]
	public class Text : MonoBehaviour {
		public string text = "";
	}

	[RequireComponent(typeof(RectTransform))]
	public class RawImage : MonoBehaviour {
		public Color color = Color.white;
		public Texture texture;

		public RectTransform rectTransform {
			get { var r = GetComponent<RectTransform>(); return r ? r : gameObject.AddComponent<RectTransform>(); }
		}
	}
}

namespace UnityEngine.EventSystems {
	public interface IPointerClickHandler {
		void OnPointerClick(PointerEventData eventData);
	}

	public class PointerEventData { }
}
