// Stand-in for the Unity engine (not Unity's code): the components, assets and attributes the
// game's scripts use. Nothing is drawn or played; each keeps the state that the scripts read back.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; name = source.name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		/// <summary>
		/// In this stub the box is centred on the position with the lossy scale as its size,
		/// ignoring mesh and rotation, unlike Unity, which bounds the rendered mesh in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		// Each copy gets a material of its own, as renderer.material gives in Unity.
		internal override Component copy()
		{
			Renderer r = (Renderer)base.copy();
			r.material = new Material(material);
			return r;
		}
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public AudioClip lastOneShot;
		/// <summary>
		/// Nothing plays, so isPlaying stays true until Pause, unlike Unity, where it turns false
		/// once the clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
	}

	public class Animation : Behaviour
	{
		string playing;
		public void Play(string name) { playing = name; }
		public bool IsPlaying(string name) { return playing == name; }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Collider : Component
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		// The world box around the turned collider.
		internal Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f))));
				return b;
			}
		}
	}

	public class BoxCollider : Collider { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// The camera most recently enabled in an active object.
		public static Camera main
		{
			get
			{
				// Any camera counts here, unlike Unity, which takes only a camera tagged
				// MainCamera.
				Camera found = null;
				foreach (GameObject go in Engine.sceneObjects())
					if (go.activeInHierarchy && go.GetComponent<Camera>() != null) found = go.GetComponent<Camera>();
				return found;
			}
		}

		float tanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
		float aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			float nx = (p.x / Screen.width * 2 - 1) * tanHalf * aspect, ny = (p.y / Screen.height * 2 - 1) * tanHalf;
			return new Ray(transform.position, transform.rotation * new Vector3(nx, ny, 1));
		}

		// Screen point of a world point; z is the depth in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			if (v.z <= 0) return new Vector3(-1, -1, v.z);
			return new Vector3((v.x / v.z / tanHalf / aspect + 1) / 2 * Screen.width, (v.y / v.z / tanHalf + 1) / 2 * Screen.height, v.z);
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Texture2D : Object { }

	public class GUIStyleState
	{
		public Color textColor;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState();
	}

	public class GUISkin : ScriptableObject
	{
		public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle();
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
	public class ExecuteInEditMode : Attribute { }
	public class HideInInspector : Attribute { }
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
}
