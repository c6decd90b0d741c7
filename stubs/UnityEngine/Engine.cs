// Stand-in for the Unity engine (not Unity's code): the frame loop and the host's side of it.
// Not a Unity class: the host (example/, tests) builds scenes, hands in the pointer, keys and
// taps, and steps the frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Timer
		{
			public MonoBehaviour target;
			public string method;
			public float at;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static List<Timer> invokes = new List<Timer>();
		internal static Vector3? tapAt;
		internal static string pendingScene;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static GameObject hover, pressed;
		static Vector3 lastPointer;

		// Called with a scene's name when the game loads it; builds that scene's objects.
		public static Action<string> buildScene;
		public static bool quit;
		/// <summary>
		/// Every frame advances time by exactly this step, where Unity's deltaTime follows the real
		/// length of each frame.
		/// </summary>
		public const float frameTime = 1f / 30;

		public static List<string> drawnGUI { get { return GUI.drawn; } }
		public static bool busy { get { return pendingScene != null || invokes.Count > 0 || LeanTween.running; } }

		public static GameObject[] sceneObjects()
		{
			return objects.FindAll(o => !o.asset && !o.destroyed).ToArray();
		}

		// A prefab: kept out of the scene, only copied by Instantiate.
		public static void makeAsset(GameObject go)
		{
			go.asset = true;
			foreach (Transform child in go.transform) makeAsset(child.gameObject);
		}

		public static void reset()
		{
			foreach (GameObject go in objects.ToArray()) go.destroyNow();
			objects.Clear(); toDestroy.Clear(); invokes.Clear();
			pendingScene = null; quit = false; tapAt = null; hover = pressed = null;
			Input.held = Input.down = Input.up = false; Input.wheel = 0; Input.key = KeyCode.None; Input.touches = new Touch[0];
			Time.time = 0;
			Application.loadedLevelName = null;
			LeanTween.reset();
		}

		public static void pointer(Vector3 screen) { Input.position = screen; }
		public static void press() { Input.held = Input.down = true; }
		public static void release() { Input.held = false; Input.up = true; }
		public static void key(KeyCode k) { Input.key = k; }
		public static void scroll(float amount) { Input.wheel = amount; }
		public static void tap(float x, float y) { tapAt = new Vector3(x, y, 0); }
		// The fingers on the screen until the next call.
		public static void touch(params Touch[] fingers) { Input.touches = fingers; }

		public static void run(float seconds)
		{
			for (float t = 0; t < seconds && !quit; t += frameTime) step();
		}

		public static void step()
		{
			Time.deltaTime = frameTime;
			Time.time += frameTime;
			Input.delta = Input.position - lastPointer;
			lastPointer = Input.position;

			mouseEvents();
			// Awake runs at the start of the next step, and only for enabled scripts on active
			// objects. Unity calls it as soon as an object is created or activated, even for a
			// disabled script.
			foreach (MonoBehaviour m in scripts(false)) if (!m.awoken) { m.awoken = true; call(m, "Awake"); }
			foreach (MonoBehaviour m in scripts(false)) if (!m.started && !m.destroyed) { m.started = true; call(m, "Start"); }
			foreach (MonoBehaviour m in scripts(true)) call(m, "Update");
			LeanTween.update();
			foreach (Timer t in invokes.ToArray())
				if (t.at <= Time.time + 1e-4f)
				{
					invokes.Remove(t);
					if (t.target) call(t.target, t.method);
				}
			foreach (MonoBehaviour m in scripts(true)) call(m, "LateUpdate");
			GUI.drawn.Clear();
			foreach (MonoBehaviour m in scripts(true))
			{
				GUI.matrix = Matrix4x4.identity;
				GUI.changed = false;
				// OnGUI runs once per script in each step here, where Unity calls it for each GUI
				// event, usually several times a frame.
				call(m, "OnGUI");
			}
			tapAt = null; Input.down = Input.up = false; Input.key = KeyCode.None; Input.wheel = 0;

			while (toDestroy.Count > 0)
			{
				Object[] list = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in list) if (o) o.destroyNow();
			}
			if (pendingScene != null) loadScene();
		}

		static void loadScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.persistent) go.destroyNow();
			invokes.RemoveAll(t => !t.target);
			hover = pressed = null;
			Application.loadedLevelName = name;
			if (buildScene != null) buildScene(name);
		}

		static List<MonoBehaviour> scripts(bool started)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in sceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
					{
						MonoBehaviour m = c as MonoBehaviour;
						if (m != null && m.enabled && (!started || m.started)) list.Add(m);
					}
			return list;
		}

		// The object under the pointer: the nearest collider the camera's ray meets, handed to the
		// object of its Rigidbody where it has one, as Unity sends mouse events.
		static GameObject pick()
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			Ray ray = cam.ScreenPointToRay(Input.position);
			GameObject best = null;
			float bestDist = float.MaxValue, d;
			foreach (GameObject go in sceneObjects())
			{
				Collider col = go.GetComponent<Collider>();
				// The hit test uses the collider's bounding box, where Unity's raycast meets the
				// collider's real shape.
				if (col != null && go.activeInHierarchy && col.bounds.IntersectRay(ray, out d) && d < bestDist)
				{
					bestDist = d;
					best = go;
				}
			}
			for (Transform t = best == null ? null : best.transform; t != null; t = t.parent)
				if (t.gameObject.rigidbody != null) return t.gameObject;
			return best;
		}

		static void mouseEvents()
		{
			GameObject hit = pick();
			if (hit != hover)
			{
				if (hover) send(hover, "OnMouseExit");
				if (hit) send(hit, "OnMouseEnter");
				hover = hit;
			}
			if (Input.down && hit)
			{
				pressed = hit;
				send(hit, "OnMouseDown");
			}
			else if (Input.held && pressed)
				send(pressed, "OnMouseDrag");
			if (Input.up)
			{
				if (pressed) send(pressed, "OnMouseUp");
				pressed = null;
			}
		}

		internal static void send(Object target, string message)
		{
			GameObject go = target as GameObject;
			if (go == null) { call(target, message); return; }
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && m.enabled) call(m, message);
			}
		}

		// Calls a script's method by name; what it throws is logged and the loop goes on.
		internal static void call(object target, string name)
		{
			Type type = target.GetType();
			string key = type.FullName + "." + name;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = method;
			}
			if (method == null) return;
			try
			{
				method.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}
}
