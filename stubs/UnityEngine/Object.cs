// Stand-in for the Unity engine (not Unity's code): objects, game objects, components and the
// transform hierarchy. A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = string.Empty;
		public virtual string name { get { return _name; } set { _name = value; } }

		static bool alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return alive(a) || alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return alive(o); }
		/// <summary>
		/// Uses plain reference equality, so a destroyed object does not Equals null here. Unity's
		/// Equals, like its ==, treats a destroyed object as null.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the bare name, where Unity's ToString adds the type in brackets after it.
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			// Only a GameObject can be copied. A Component passed in fails this cast, where Unity
			// would copy its object and return the matching component.
			GameObject clone = ((GameObject)original).clone(map);
			// Unity appends (Clone) every time, so copying a copy doubles the suffix there but not
			// here.
			if (!clone.name.EndsWith("(Clone)")) clone.name += "(Clone)";
			foreach (object c in map.Values)
				if (c is Component && !(c is Transform)) GameObject.remap((Component)c, map);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (obj) Engine.toDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj) obj.destroyNow();
		}

		internal virtual void destroyNow()
		{
			destroyed = true;
			Engine.send(this, "OnDestroy");
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.persistent = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.sceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T) return (T)(object)c;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

		/// <summary>
		/// This is a shallow copy, so the clone shares arrays and lists with the original. Unity's
		/// Instantiate gives the clone its own copies of serialized arrays and lists.
		/// </summary>
		internal virtual Component copy() { return (Component)MemberwiseClone(); }

		internal override void destroyNow()
		{
			base.destroyNow();
			go.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field, so changing it calls no OnEnable or OnDisable, unlike Unity's enabled
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) { Debug.Log(message); }

		// Calls the named method of this script after the delay, unless the script is gone by then.
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Timer { target = this, method = methodName, at = Time.time + time });
		}

		internal override Component copy()
		{
			MonoBehaviour m = (MonoBehaviour)base.copy();
			m.awoken = m.started = false;
			return m;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return Activator.CreateInstance<T>();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, persistent, asset;
		Transform _transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.go = this;
			components.Add(_transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return _transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Only sets the flag, where Unity would also call OnEnable or OnDisable on the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		// Components that a script requires come with it, as in Unity.
		public T AddComponent<T>() where T : Component
		{
			foreach (RequireComponent r in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
				if (getComponent(r.type) == null) add(r.type);
			// No Awake runs here; Engine.step calls it at the start of the next step. Unity calls
			// Awake inside AddComponent when the object is active.
			return (T)add(typeof(T));
		}

		Component add(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			return c;
		}

		Component getComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)getComponent(typeof(T)); }

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			Component c = getComponent(typeof(T));
			if (c != null) return (T)(object)c;
			foreach (Transform child in transform)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		// Finds an active object by name, or by a path such as "a/b".
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in Engine.sceneObjects())
				if (go.name == path[0] && go.activeInHierarchy && (path.Length == 1 || go.transform.parent == null))
				{
					Transform t = path.Length == 1 ? go.transform : go.transform.FindChild(name.Substring(path[0].Length + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			return null;
		}

		internal override void destroyNow()
		{
			if (destroyed) return;
			foreach (Transform child in transform) child.gameObject.destroyNow();
			foreach (Component c in components.ToArray()) c.destroyNow();
			destroyed = true;
			transform.parent = null;
			Engine.objects.Remove(this);
		}

		// Copies this object, its children and components; references within the copied hierarchy
		// are pointed at the copies, as Instantiate does.
		internal GameObject clone(Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(name);
			copy.active = active;
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components)
				if (!(c is Transform))
				{
					Component cc = c.copy();
					cc.go = copy;
					copy.components.Add(cc);
					map[c] = cc;
				}
			foreach (Transform child in transform)
			{
				child.gameObject.clone(map).transform.setParent(copy.transform, false);
			}
			return copy;
		}

		internal static void remap(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v != null && map.ContainsKey(v)) f.SetValue(c, map[v]);
				}
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return _parent; } set { setParent(value, true); } }
		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }

		// Keeps the world position, rotation and scale unless told not to, as setting parent does.
		internal void setParent(Transform p, bool keepWorld)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
			if (keepWorld)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 localEulerAngles { set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
		}

		public void Translate(float x, float y, float z, Space space)
		{
			Vector3 d = new Vector3(x, y, z);
			position += space == Space.Self ? rotation * d : d;
		}

		public void Rotate(float x, float y, float z, Space space)
		{
			Quaternion q = Quaternion.Euler(x, y, z);
			rotation = space == Space.World ? q * rotation : rotation * q;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Vector3 target)
		{
			if ((target - position).sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(target - position, Vector3.up);
		}
		public void LookAt(Transform target) { LookAt(target.position); }

		// Finds a child by name, or a descendant by a path such as "stars/starLeft".
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children) if (c.gameObject.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
