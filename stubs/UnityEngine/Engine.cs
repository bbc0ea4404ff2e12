// Stand-in for the Unity engine: objects, components, messages, coroutines and the frame loop that
// the scripts in src/ call, plain (no renderer, no physics engine, no sound device). The host builds
// each level through Engine.build and runs Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject o = Engine.Copy((GameObject)original, null);
			o.transform.position = position;
			o.transform.rotation = rotation;
			return o;
		}

		/// <summary>
		/// Unity's Destroy also takes components and waits until the end of the frame. This stub
		/// casts to GameObject and takes the object and its children out of Engine.objects at once.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject o = (GameObject)obj;
			o.transform.parent = null;
			Engine.Forget(o, true);
		}
	}

	public class GameObject : Object {
		public string name;
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal bool destroyed;
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public AudioSource audio => GetComponent<AudioSource>();
		public void SetActive(bool value) { activeSelf = value; }

		/// <summary>
		/// Unity runs Awake inside AddComponent on an active object; here Awake waits for the next
		/// Engine.Frame.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
		/// <summary>
		/// Unity throws for a tag not defined in its tag list; here any string is accepted.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

		public void SendMessage(string methodName, object value = null) {
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) received |= Engine.Call(b, methodName, value);
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		/// <summary>
		/// Unity declares enabled on Behaviour, not on Component; here every component has it,
		/// Transform included.
		/// </summary>
		public bool enabled = true;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Camera camera => GetComponent<Camera>();
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() where T : class => Engine.Tree(gameObject).Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		internal Component Copy() => (Component)MemberwiseClone();
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.Resume(new Engine.Routine { owner = this, e = routine });
		}
	}

	/// <summary>
	/// Keeps a local position and rotation under its parent; scale is not kept.
	/// </summary>
	public class Transform : Component {
		Transform p;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get => p;
			set {
				Vector3 pos = position;
				Quaternion rot = rotation;
				p?.children.Remove(this);
				p = value;
				p?.children.Add(this);
				position = pos;
				rotation = rot;
			}
		}

		public Vector3 position {
			get => p == null ? localPosition : p.position + p.rotation * localPosition;
			set => localPosition = p == null ? value : Quaternion.Inverse(p.rotation) * (value - p.position);
		}

		public Quaternion rotation {
			get => p == null ? localRotation : p.rotation * localRotation;
			set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
		}

		public Vector3 up => rotation * new Vector3(0, 1, 0);
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
		/// <summary>
		/// Unity's Transform.Find also follows paths such as a/b; this one matches only a direct
		/// child's name.
		/// </summary>
		public Transform Find(string name) => children.Find(c => c.gameObject.name == name);
		public Transform FindChild(string name) => Find(name);
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		public static string[] levels;
		public static Action<int> build;
		public static int loadedLevel, frame;
		public static double time;
		internal static int pending = -1;
		static List<Routine> routines = new List<Routine>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator e;
			public int frame;
			public double at;
		}

		/// <summary>
		/// Drops the level's objects and coroutines and has the host build the level.
		/// </summary>
		public static void Load(int level) {
			objects.ForEach(o => o.destroyed = true);
			objects.Clear();
			routines.Clear();
			loadedLevel = level;
			build(level);
		}

		/// <summary>
		/// Takes an object and its children out of the level, to serve as a prefab for Instantiate.
		/// </summary>
		public static GameObject Prefab(GameObject o) {
			Forget(o, false);
			return o;
		}

		internal static void Forget(GameObject o, bool destroy) {
			foreach (GameObject t in Tree(o).ToArray()) {
				objects.Remove(t);
				t.destroyed |= destroy;
			}
		}

		internal static IEnumerable<GameObject> Tree(GameObject o) => new[] { o }.Concat(o.transform.children.SelectMany(c => Tree(c.gameObject)));

		internal static GameObject Copy(GameObject o, Transform parent) {
			GameObject c = new GameObject(o.name) { tag = o.tag, activeSelf = o.activeSelf };
			c.transform.parent = parent;
			c.transform.localPosition = o.transform.localPosition;
			c.transform.localRotation = o.transform.localRotation;
			foreach (Component k in o.components.Skip(1)) {
				Component n = k.Copy();
				n.gameObject = c;
				if (n is MonoBehaviour b) b.awoken = b.started = false;
				c.components.Add(n);
			}
			foreach (Transform t in o.transform.children) Copy(t.gameObject, c.transform);
			return c;
		}

		internal static bool Call(MonoBehaviour b, string name, object arg = null) {
			Type t = b.GetType();
			if (!methods.TryGetValue((t, name), out MethodInfo m))
				methods[(t, name)] = m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == name);
			if (m == null) return false;
			m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
			return true;
		}

		/// <summary>
		/// Runs a coroutine to its next yield; null waits a frame, WaitForSeconds that much game time.
		/// </summary>
		internal static void Resume(Routine r) {
			if (!r.e.MoveNext()) return;
			r.frame = frame + 1;
			r.at = r.e.Current is WaitForSeconds w ? time + w.seconds - 1e-4 : 0;
			routines.Add(r);
		}

		static List<Component> Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(c => c.enabled).ToList();
		static bool Alive(Component c) => !c.gameObject.destroyed && c.gameObject.activeInHierarchy && c.enabled;

		static void Send(string message) {
			foreach (MonoBehaviour b in Live().OfType<MonoBehaviour>())
				if (b.started && Alive(b)) Call(b, message);
		}

		/// <summary>
		/// One frame of Time.deltaTime: Awake and Start where due, FixedUpdate, physics, Update,
		/// coroutines, LateUpdate, then a level load asked for during the frame.
		/// </summary>
		public static void Frame() {
			frame++;
			time += Time.deltaTime;
			if (Input.GetKeyDown(KeyCode.Escape)) Screen.lockCursor = false;
			Live().OfType<AudioSource>().ToList().ForEach(a => a.Advance());
			MonoBehaviour[] due;
			while ((due = Live().OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray()).Length > 0) {
				foreach (MonoBehaviour b in due) {
					b.awoken = true;
					Call(b, "Awake");
				}
			}
			foreach (MonoBehaviour b in Live().OfType<MonoBehaviour>()) {
				if (!b.started && Alive(b)) {
					b.started = true;
					Call(b, "Start");
				}
			}
			// Unity calls FixedUpdate on a fixed timestep, zero or more times a frame. Here it
			// runs exactly once each frame, before the Rigidbody steps.
			Send("FixedUpdate");
			Live().OfType<Rigidbody>().ToList().ForEach(r => r.Step());
			Send("Update");
			foreach (Routine r in routines.ToArray()) {
				if (r.owner.gameObject.destroyed) {
					routines.Remove(r);
				} else if (frame >= r.frame && time >= r.at) {
					routines.Remove(r);
					Resume(r);
				}
			}
			Send("LateUpdate");
			Input.down.Clear();
			if (pending >= 0) {
				int level = pending;
				pending = -1;
				Load(level);
			}
		}
	}
}
