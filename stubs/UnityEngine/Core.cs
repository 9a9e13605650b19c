// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform) and for the player loop that drives the scripts (Engine): a plain engine so the
// game's scripts run here. Engine is this stand-in's own entry point for the host and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		[NonSerialized] internal bool destroyed;
		string objName = "";
		public virtual string name { get { return objName; } set { objName = value; } }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) {
			if (Dead(obj)) return;
			float due = Time.time + t;
			float was;
			if (!Engine.doomed.TryGetValue(obj, out was) || due < was) Engine.doomed[obj] = due;
		}
		public static void DestroyImmediate(Object obj) { if (!Dead(obj)) Engine.Kill(obj); }

		/// <summary>
		/// Only a GameObject can be cloned in this stub. For a component original, Clone's cast
		/// gives null and the copy fails with a NullReferenceException. Unity instead clones the
		/// component's whole game object and returns the copied component.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return Engine.Clone(original, position, rotation);
		}
		public static T FindObjectOfType<T>() where T : Object {
			foreach (GameObject g in Engine.objects.ToList()) {
				if (!g.activeInHierarchy) continue;
				T c = g.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}
	}

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
	public enum Space { World, Self }

	public sealed class GameObject : Object {
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] Transform tr;
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, whose tag setter throws for
		/// a tag not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		internal bool self = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			tr = new Transform();
			Attach(tr);
			Engine.objects.Add(this);
		}
		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && !destroyed && (tr.parentT == null || tr.parentT.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value) {
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			Engine.ActivationChanged(this, was);
		}

		internal void Attach(Component c) { c.go = this; components.Add(c); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		internal Component GetComponent(Type t) {
			foreach (Component c in components) if (t.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T) return (T)(object)c;
			return default(T);
		}
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> found = new List<T>();
			Collect(tr, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(Transform t, bool inactive, List<T> found) {
			if (!inactive && !t.gameObject.activeInHierarchy) return;
			found.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform c in t.children.ToList()) Collect(c, inactive, found);
		}
		public T GetComponentInParent<T>() {
			for (Transform t = tr; t != null; t = t.parentT) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public static GameObject CreatePrimitive(PrimitiveType type) {
			GameObject g = new GameObject(type.ToString());
			// In this stub every shape but the sphere gets a BoxCollider, and no primitive gets a
			// MeshFilter. Unity gives capsule and cylinder a CapsuleCollider, plane and quad a
			// MeshCollider, and every primitive a MeshFilter.
			if (type == PrimitiveType.Sphere) g.AddComponent<SphereCollider>();
			else g.AddComponent<BoxCollider>();
			g.AddComponent<MeshRenderer>();
			return g;
		}
		/// <summary>Finds an active object by name or by a path of names ("A/B").</summary>
		public static GameObject Find(string path) { return Engine.Find(path, false); }
	}

	public class Component : Object {
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		internal virtual void Awoken() { }
	}

	public class Behaviour : Component {
		[NonSerialized] internal bool awoken, started;
		bool on = true;
		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (awoken && go.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return on && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component {
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = Vector3.one;

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }
		public Vector3 position {
			get { return parentT == null ? lp : parentT.TransformPoint(lp); }
			set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentT == null ? lr : parentT.rotation * lr; }
			set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform parent { get { return parentT; } set { SetParent(value); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			if (p == parentT) return;
			bool was = gameObject.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				ls = p == null ? ws : Div(ws, p.lossyScale);
			}
			if (was != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, was);
		}
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>A child by name, or by a path of names ("A/B"), inactive ones too.</summary>
		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) { position = position + (relativeTo == Space.World ? translation : rotation * translation); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { lr = lr * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1E-12f) rotation = Quaternion.LookRotation(d);
		}
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return Div(Quaternion.Inverse(rotation) * (p - position), lossyScale); }
		static Vector3 Div(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		/// <summary>
		/// Only one required type is held here, unlike Unity, whose RequireComponent also has
		/// m_Type1 and m_Type2 and constructors taking two or three types.
		/// </summary>
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	public sealed class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// Both attributes drop their arguments in this stub. Unity's AddComponentMenu keeps the menu
	/// name, and its RangeAttribute keeps min and max in fields.
	/// </summary>
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	/// <summary>
	/// The player loop of this stand-in: holds the scene's objects, wakes scripts, sends their
	/// messages and runs frames. The host and the tests drive it; the game's scripts never call it.
	/// </summary>
	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<Object, float> doomed = new Dictionary<Object, float>();
		/// <summary>Real seconds of one frame (60 frames a second).</summary>
		public static float frameTime = 1f / 60f;
		public static int frame;
		/// <summary>Every exception a script message threw, as printed.</summary>
		public static readonly List<string> errors = new List<string>();
		static float fixedAccumulator;
		static bool firstFrame = true;
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		/// <summary>Removes every object, as a scene load does; time and static state go on.</summary>
		public static void Clear() {
			foreach (GameObject g in objects.ToList()) Kill(g);
			objects.Clear();
			doomed.Clear();
			Physics.Reset();
			firstFrame = true;
			fixedAccumulator = 0;
		}

		/// <summary>One frame: the fixed steps that scaled time allows, Update, OnRenderImage, due destroys.</summary>
		public static void Frame() {
			float dt = frameTime * Time.timeScale;
			Time.time += dt;
			Time.unscaledTime += frameTime;
			foreach (Behaviour b in Live()) {
				if (!b.started && b.enabled) { b.started = true; Send(b, "Start"); }
			}
			fixedAccumulator += dt;
			if (firstFrame) fixedAccumulator = Math.Max(fixedAccumulator, Time.fixedDeltaTime);
			firstFrame = false;
			for (int steps = 0; fixedAccumulator >= Time.fixedDeltaTime; steps++) {
				if (steps == 8) { fixedAccumulator = 0; break; }
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (Behaviour b in Live()) if (b.started && b.isActiveAndEnabled) Send(b, "FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;
			foreach (Behaviour b in Live()) if (b.started && b.isActiveAndEnabled) Send(b, "Update");
			foreach (Camera cam in Live().OfType<Camera>().Where(c => c.isActiveAndEnabled)) {
				RenderTexture src = new RenderTexture(Screen.width, Screen.height, 24);
				RenderTexture dst = new RenderTexture(Screen.width, Screen.height, 24);
				foreach (Behaviour b in cam.gameObject.components.OfType<Behaviour>().ToList()) {
					if (b.isActiveAndEnabled) Send(b, "OnRenderImage", src, dst);
				}
			}
			foreach (KeyValuePair<Object, float> d in doomed.ToList()) {
				if (d.Value <= Time.time) { doomed.Remove(d.Key); Kill(d.Key); }
			}
			objects.RemoveAll(g => g.destroyed);
			Input.EndFrame();
			frame++;
		}

		static List<Behaviour> Live() {
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject g in objects) {
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (Component c in g.components) if (c is Behaviour b && b.awoken) list.Add(b);
			}
			return list;
		}

		internal static void Wake(Component c) {
			Behaviour b = c as Behaviour;
			if (b == null) { c.Awoken(); return; }
			if (!b.awoken) { b.awoken = true; b.Awoken(); Send(b, "Awake"); }
			if (b.enabled && !b.destroyed && b.go.activeInHierarchy) Send(b, "OnEnable");
		}

		internal static void ActivationChanged(GameObject g, bool was) {
			if (g.activeInHierarchy == was) return;
			bool now = !was;
			foreach (Component c in g.components.ToList()) {
				if (now) Wake(c);
				else if (c is Behaviour b && b.awoken && b.enabled) Send(b, "OnDisable");
			}
			foreach (Transform t in g.transform.children.ToList()) {
				if (t.gameObject.self) ActivationChanged(t.gameObject, was);
			}
		}

		/// <summary>
		/// Destroying sends OnDisable to awoken, enabled scripts but never OnDestroy in this stub,
		/// unlike Unity, which also calls OnDestroy on each script that was awoken.
		/// </summary>
		internal static void Kill(Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject g) {
				foreach (Transform t in g.transform.children.ToList()) Kill(t.gameObject);
				bool act = g.activeInHierarchy;
				foreach (Component c in g.components.ToList()) {
					if (act && c is Behaviour b && b.awoken && b.enabled) Send(b, "OnDisable");
					c.destroyed = true;
				}
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				g.destroyed = true;
			} else if (obj is Component c && !(obj is Transform)) {
				if (c is Behaviour b && b.awoken && b.enabled && c.go.activeInHierarchy) Send(b, "OnDisable");
				c.go.components.Remove(c);
				c.destroyed = true;
			} else if (!(obj is Transform)) {
				obj.destroyed = true;
			}
		}

		/// <summary>Calls a script's message by name at any access level; an exception is printed and the frame goes on.</summary>
		public static void Send(Behaviour b, string method, params object[] args) {
			Type type = b.GetType();
			string key = type.FullName + "." + method;
			MethodInfo m;
			if (!messages.TryGetValue(key, out m)) {
				for (Type t = type; m == null && t != typeof(Behaviour); t = t.BaseType) {
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == method && x.GetParameters().Length <= args.Length)
						.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
				}
				messages[key] = m;
			}
			if (m == null || b.destroyed) return;
			try {
				m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Exception inner = e.InnerException ?? e;
				string line = string.Format("Exception in {0}.{1} on \"{2}\": {3}: {4}", type.Name, method, b.go.name, inner.GetType().Name, inner.Message);
				errors.Add(line);
				Console.WriteLine(line);
			}
		}

		/// <summary>Sends a message to every script on an object, enabled or not, as Unity does for physics messages.</summary>
		internal static void SendAll(GameObject g, string method, object arg) {
			if (g == null || !g.activeInHierarchy) return;
			foreach (Behaviour b in g.components.OfType<Behaviour>().Where(x => x.awoken).ToList()) Send(b, method, arg);
		}

		public static GameObject Find(string path, bool includeInactive) {
			string[] parts = path.Split('/');
			foreach (GameObject g in objects) {
				if (g.destroyed || g.name != parts[0] || (!includeInactive && !g.activeInHierarchy)) continue;
				Transform t = parts.Length == 1 ? g.transform : g.transform.Find(string.Join("/", parts.Skip(1)));
				if (t != null && (includeInactive || t.gameObject.activeInHierarchy)) return t.gameObject;
			}
			return null;
		}

		internal static T Clone<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject src = original as GameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, null, map);
			foreach (KeyValuePair<Object, Object> p in map.ToList()) {
				if (p.Key is Component c) CopyFields(c, (Component)p.Value, map);
			}
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			if (src.self) copy.SetActive(true);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject g = new GameObject(src.name);
			g.self = parent != null && src.self;
			g.tag = src.tag;
			g.layer = src.layer;
			map[src] = g;
			map[src.transform] = g.transform;
			if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
			}
			foreach (Transform t in src.transform.children) CopyTree(t.gameObject, g.transform, map);
			return g;
		}

		/// <summary>
		/// Every instance field without [NonSerialized] is copied here, private ones too. Values
		/// other than engine objects, arrays and generic lists are shared by reference. Unity
		/// copies only serialized fields and gives fields of serializable classes their own copies.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map) {
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) {
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			if (v is Array a) {
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (v is System.Collections.IList list && v.GetType().IsGenericType) {
				System.Collections.IList n = (System.Collections.IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) n.Add(Remap(e, map));
				return n;
			}
			return v;
		}
	}
}
