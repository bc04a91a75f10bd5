// Stand-in for the game engine's object model (UnityEngine): objects, components, game objects and
// transforms. A destroyed object compares equal to null, as the engine's do.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Prefab prefab = original as Prefab;
			// Only a prefab registered through Resources can be copied in this stub, and any other
			// object throws, unlike Unity, whose Instantiate clones any object, including a scene
			// game object or component.
			if (prefab == null) { throw new NotSupportedException("only prefabs from Resources are instantiated here"); }
			GameObject copy = null;
			Host.Build(() =>
			{
				copy = prefab.build();
				copy.name = prefab.name + "(Clone)";
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			});
			return copy;
		}

		/// <summary>
		/// The object is marked destroyed and detached at once in this stub, unlike Unity, which
		/// destroys it only after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj == null) { return; }
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) { Destroy(child.gameObject); }
				foreach (Component c in go.components) { c.destroyed = true; }
				go.destroyed = true;
				go.transform.parent = null;
				Host.objects.Remove(go);
			}
			else if (obj is Component component)
			{
				component.destroyed = true;
				component.gameObject.components.Remove(component);
			}
			obj.destroyed = true;
		}

		/// <summary>The live objects of this type on active game objects.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.Active()) { found.AddRange(go.components.FindAll(c => type.IsInstanceOfType(c))); }
			return found.ToArray();
		}

		public static implicit operator bool(Object o) { return o is not null && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other && this == other; }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	/// <summary>A placeholder prefab: Instantiate builds a fresh copy with its builder each time.</summary>
	internal class Prefab : Object
	{
		internal Func<GameObject> build;
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) { return; }
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) { Host.Send(this, value ? "OnEnable" : "OnDisable"); }
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool activeSelf = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>Finds an active object by name, or by a path of names split by '/'.</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in Host.objects)
			{
				if (go.name != path[0] || !go.activeInHierarchy) { continue; }
				Transform t = go.transform;
				for (int i = 1; i < path.Length && t != null; i++)
				{
					t = t.children.Find(c => c.name == path[i] && c.gameObject.activeInHierarchy);
				}
				if (t != null) { return t.gameObject; }
			}
			return null;
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) { Host.Activate(this, value); }
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) { if (c is T t) { return t; } }
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c));
		}

		public Component[] GetComponents(Type type)
		{
			return components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
		}

		/// <summary>
		/// Children on inactive game objects are searched too, unlike Unity, whose
		/// GetComponentInChildren by default returns a component only from an active game object.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T own = GetComponent<T>();
			if (own != null) { return own; }
			foreach (Transform child in transform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) { return found; }
			}
			return default(T);
		}

		public Component AddComponent(Type type)
		{
			// RequireComponent attributes on the type are not read, so nothing else is added,
			// unlike Unity, which adds the required components as well.
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Host.Added(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public void SendMessage(string methodName, object value = null)
		{
			// Each component gets the message even on an inactive object, and a message that no
			// component handles passes silently, unlike Unity, which sends nothing to inactive
			// objects and by default logs an error when there is no receiver.
			foreach (Component c in components.ToArray()) { Host.Send(c, methodName, value); }
		}
	}

	public class Transform : Component
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localScale = Vector3.one;

		/// <summary>Keeps the world position and rotation, as the engine does.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Only world position and rotation are kept and localScale stays as it was, unlike
				// Unity, which also adjusts the local scale to hold the world scale.
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) { parentTransform.children.Remove(this); }
				parentTransform = value;
				if (value != null) { value.children.Add(this); }
				position = p;
				rotation = r;
			}
		}

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPos + localRot * Vector3.Scale(localScale, p);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRot) * (local - localPos);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position, Vector3.up); }
	}

	/// <summary>
	/// What the engine does around the scripts: builds the scenes the host registers, sends Awake,
	/// OnEnable, Start, FixedUpdate, Update and LateUpdate, and moves rigidbodies by their velocity.
	/// </summary>
	public static class Host
	{
		public const float FrameTime = 1f / 60f;
		internal static List<GameObject> objects = new List<GameObject>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<Component> toAwake = new List<Component>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int building;
		static bool inFrame;
		internal static string pendingLevel;

		public static void AddScene(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name)
		{
			if (inFrame) { pendingLevel = name; return; }
			if (!scenes.ContainsKey(name)) { throw new ArgumentException("no scene named " + name); }
			foreach (GameObject go in objects.ToArray()) { if (go.transform.parent == null) { Object.Destroy(go); } }
			Application.loadedLevelName = name;
			Build(scenes[name]);
		}

		/// <summary>Runs a build of objects, then wakes them once all are wired, as a scene load does.</summary>
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building > 0) { return; }
			List<Component> woken = toAwake;
			toAwake = new List<Component>();
			foreach (Component c in woken) { if (!c.destroyed && c.gameObject.activeInHierarchy) { Wake(c); } }
		}

		public static void Frame()
		{
			inFrame = true;
			try
			{
				Time.deltaTime = FrameTime * Time.timeScale;
				Time.time += Time.deltaTime;
				Time.frameCount++;
				foreach (Behaviour b in Live()) { if (!b.started) { b.started = true; Send(b, "Start"); } }
				if (Time.timeScale > 0)
				{
					// FixedUpdate runs once per frame over the frame's deltaTime, unlike Unity,
					// which runs it zero or more times per frame on its own fixed step.
					foreach (Behaviour b in Live()) { Send(b, "FixedUpdate"); }
					Physics.Step(Time.deltaTime);
				}
				foreach (Behaviour b in Live()) { if (b.started) { Send(b, "Update"); } }
				foreach (Behaviour b in Live()) { if (b.started) { Send(b, "LateUpdate"); } }
			}
			finally { inFrame = false; }
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) { Frame(); } }

		/// <summary>Clears the live objects, time and the pending level (a fresh start of the engine).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) { Object.Destroy(go); }
			objects.Clear();
			pendingLevel = null;
			Time.time = 0;
			Time.timeScale = 1;
		}

		internal static IEnumerable<GameObject> Active()
		{
			foreach (GameObject go in objects.ToArray()) { if (go.activeInHierarchy) { yield return go; } }
		}

		static IEnumerable<Behaviour> Live()
		{
			foreach (GameObject go in Active())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is Behaviour b && b.enabled && !b.destroyed && go.activeInHierarchy) { yield return b; }
				}
			}
		}

		internal static void Added(Component c)
		{
			if (building > 0) { toAwake.Add(c); }
			else if (c.gameObject.activeInHierarchy) { Wake(c); }
		}

		static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			if (c is Behaviour b && b.enabled) { Send(c, "OnEnable"); }
		}

		internal static void Activate(GameObject go, bool active)
		{
			if (building > 0) { return; }
			foreach (Component c in go.components.ToArray())
			{
				if (active) { Wake(c); }
				else if (c.awoken && c is Behaviour b && b.enabled) { Send(c, "OnDisable"); }
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeInHierarchy == active) { Activate(child.gameObject, active); }
			}
		}

		/// <summary>Calls a message method of a component, public or not, if it has one that fits.</summary>
		internal static void Send(Component c, string methodName, object value = null)
		{
			MethodInfo m = FindMethod(c.GetType(), methodName);
			if (m == null || c.destroyed) { return; }
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			// A script's exception leaves the whole frame here, unlike Unity, which logs it and
			// goes on calling the other scripts.
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) { return found; }
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
				}
			}
			methods[(type, name)] = found;
			return found;
		}
	}
}
