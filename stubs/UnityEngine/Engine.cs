// Stand-in for the Unity engine: the frame loop that a host drives through Engine.Frame, with the
// scene's objects, the scripts' messages and their coroutines. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> scene = new List<GameObject> ();
		internal static HashSet<KeyCode> down = new HashSet<KeyCode> ();
		internal static string levelToLoad;
		static HashSet<KeyCode> pressed = new HashSet<KeyCode> ();
		static List<Routine> routines = new List<Routine> ();
		static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>> ();
		static Dictionary<Tuple<Type, string>, MethodInfo[]> methods = new Dictionary<Tuple<Type, string>, MethodInfo[]> ();
		static double frameTime, fixedTime;
		static int frameCount;
		const float FixedStep = 0.02f;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public double resumeAt;
			public int frame;
		}

		/// <summary>
		/// The key counts as pressed down during the next frame.
		/// </summary>
		public static void Press (KeyCode key) {
			pressed.Add (key);
		}

		/// <summary>
		/// Runs one frame of the given real seconds, scaled by Time.timeScale.
		/// </summary>
		public static void Frame (float seconds) {
			frameCount++;
			down = pressed;
			pressed = new HashSet<KeyCode> ();
			float delta = seconds * Time.timeScale;
			frameTime += delta;
			Time.time = (float)frameTime;
			Time.deltaTime = delta;
			foreach (MonoBehaviour script in Scripts ()) {
				// Awake and OnEnable run here, at the start of the first frame in which the object
				// is active. Unity instead calls them as soon as AddComponent or Instantiate puts
				// the script on an active object, so in this stub fields set between frames are
				// always in place before Awake.
				if (!script.awake && script.gameObject.activeInHierarchy) {
					script.awake = true;
					Call (script, "Awake", null);
					if (script.enabled) Call (script, "OnEnable", null);
				}
			}
			foreach (MonoBehaviour script in Scripts ()) {
				if (script.awake && !script.started && script.enabled && script.gameObject.activeInHierarchy) {
					script.started = true;
					Call (script, "Start", null);
				}
			}
			while (fixedTime + FixedStep <= frameTime + 1e-6) {
				fixedTime += FixedStep;
				Time.time = (float)fixedTime;
				Time.deltaTime = FixedStep;
				Run ("FixedUpdate");
				Physics.Step ();
			}
			Time.time = (float)frameTime;
			Time.deltaTime = delta;
			Run ("Update");
			foreach (Routine routine in routines.ToArray ()) {
				if (!routine.owner || !routine.owner.gameObject.activeInHierarchy) {
					routines.Remove (routine);
				} else if (routine.frame < frameCount && routine.resumeAt <= frameTime) {
					Step (routine);
				}
			}
			foreach (KeyValuePair<Object, double> destroy in destroys.ToArray ()) {
				if (destroy.Value <= frameTime) {
					destroys.Remove (destroy);
					Remove (destroy.Key);
				}
			}
			if (levelToLoad != null) {
				Debug.Log ("Loading scene " + levelToLoad);
				Application.loadedLevelName = levelToLoad;
				levelToLoad = null;
				Clear ();
			}
		}

		/// <summary>
		/// Empties the scene, as loading another one does.
		/// </summary>
		public static void Clear () {
			foreach (GameObject gameObject in scene.ToArray ()) Remove (gameObject);
			routines.Clear ();
			destroys.Clear ();
			Physics.touching.Clear ();
		}

		static void Run (string message) {
			foreach (MonoBehaviour script in Scripts ()) {
				if (script && script.started && script.enabled && script.gameObject.activeInHierarchy) Call (script, message, null);
			}
		}

		static MonoBehaviour[] Scripts () {
			return scene.SelectMany (gameObject => gameObject.components.OfType<MonoBehaviour> ()).ToArray ();
		}

		internal static void Destroy (Object obj, float seconds) {
			if (obj) destroys.Add (new KeyValuePair<Object, double> (obj, frameTime + seconds));
		}

		internal static void Remove (Object obj) {
			obj.destroyed = true;
			Component component = obj as Component;
			if (component != null) {
				component.gameObject.components.Remove (component);
				return;
			}
			GameObject gameObject = (GameObject)obj;
			foreach (Component part in gameObject.components) part.destroyed = true;
			foreach (Transform child in gameObject.transform.children.ToArray ()) Remove (child.gameObject);
			gameObject.transform.SetParent (null);
			scene.Remove (gameObject);
		}

		internal static void StartCoroutine (MonoBehaviour owner, string methodName) {
			MethodInfo method = Method (owner.GetType (), methodName, null);
			Routine routine = new Routine { owner = owner, steps = (IEnumerator)method.Invoke (owner, BindingFlags.DoNotWrapExceptions, null, null, null) };
			routines.Add (routine);
			Step (routine);
		}

		/// <summary>
		/// Runs a coroutine up to its next yield: WaitForSeconds waits scaled time, anything else one
		/// frame.
		/// </summary>
		static void Step (Routine routine) {
			if (!routine.steps.MoveNext ()) {
				routines.Remove (routine);
				return;
			}
			WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
			routine.resumeAt = wait == null ? 0 : frameTime + wait.seconds;
			routine.frame = frameCount;
		}

		/// <summary>
		/// Sends a message to each script on the object: its method of that name, public or private,
		/// taking the argument or nothing. Returns whether any script had one.
		/// </summary>
		internal static bool Send (GameObject gameObject, string message, object argument) {
			bool received = false;
			foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour> ().ToArray ()) {
				received |= Call (script, message, argument);
			}
			return received;
		}

		internal static bool Call (Component script, string message, object argument) {
			MethodInfo method = Method (script.GetType (), message, argument);
			if (method == null) return false;
			object[] arguments = method.GetParameters ().Length == 0 ? null : new[] { argument };
			method.Invoke (script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			return true;
		}

		static MethodInfo Method (Type type, string name, object argument) {
			Tuple<Type, string> key = Tuple.Create (type, name);
			MethodInfo[] found;
			if (!methods.TryGetValue (key, out found)) {
				List<MethodInfo> list = new List<MethodInfo> ();
				for (Type t = type; t != null && t != typeof (MonoBehaviour); t = t.BaseType) {
					list.AddRange (t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where (m => m.Name == name));
				}
				methods[key] = found = list.ToArray ();
			}
			foreach (MethodInfo method in found) {
				ParameterInfo[] parameters = method.GetParameters ();
				if (parameters.Length == 0) return method;
				if (parameters.Length == 1 && argument != null && parameters[0].ParameterType.IsInstanceOfType (argument)) return method;
			}
			return null;
		}
	}

	public class Object {
		public string name;
		internal bool destroyed;

		/// <summary>
		/// True for an object that is not destroyed.
		/// </summary>
		public static implicit operator bool (Object obj) {
			return !ReferenceEquals (obj, null) && !obj.destroyed;
		}

		/// <summary>
		/// Removes the object at the end of the frame in which the seconds run out.
		/// </summary>
		public static void Destroy (Object obj, float t = 0f) {
			Engine.Destroy (obj, t);
		}

		/// <summary>
		/// Copies a GameObject with its scripts' field values; the copy is active.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject (source.name + "(Clone)");
			copy.tag = source.tag;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Only the original's own components are copied: its children are not, and the clone
			// is active even if the original is not. Unity clones the whole hierarchy and keeps
			// the original's active state.
			foreach (Component component in source.components) {
				if (component is Transform) continue;
				Component added = copy.Add (component.GetType ());
				for (Type type = component.GetType (); type != typeof (Component); type = type.BaseType) {
					// Every instance field is copied, private and non-serialized ones included,
					// while Unity's clone keeps only serialized fields.
					foreach (FieldInfo field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						field.SetValue (added, field.GetValue (component));
					}
				}
			}
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		bool active = true;

		/// <summary>
		/// The object joins the scene, active.
		/// </summary>
		public GameObject (string name) {
			this.name = name;
			transform = (Transform)Add (typeof (Transform));
			Engine.scene.Add (this);
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Calls OnEnable or OnDisable on the awake, enabled scripts whose objects this shows or hides.
		/// </summary>
		public void SetActive (bool value) {
			List<GameObject> tree = Tree ();
			bool[] before = tree.Select (gameObject => gameObject.activeInHierarchy).ToArray ();
			active = value;
			for (int i = 0; i < tree.Count; i++) {
				if (tree[i].activeInHierarchy == before[i]) continue;
				foreach (MonoBehaviour script in tree[i].components.OfType<MonoBehaviour> ().ToArray ()) {
					if (script.awake && script.enabled) Engine.Call (script, before[i] ? "OnDisable" : "OnEnable", null);
				}
			}
		}

		List<GameObject> Tree () {
			List<GameObject> tree = new List<GameObject> { this };
			foreach (Transform child in transform) tree.AddRange (child.gameObject.Tree ());
			return tree;
		}

		public T AddComponent<T> () where T : Component {
			return (T)Add (typeof (T));
		}

		internal Component Add (Type type) {
			Component component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : class {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SendMessage (string methodName, object value, SendMessageOptions options) {
			if (!Engine.Send (this, methodName, value) && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError ("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		public static GameObject Find (string name) {
			return Engine.scene.FirstOrDefault (gameObject => gameObject.name == name && gameObject.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.scene.Where (gameObject => gameObject.tag == tag && gameObject.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object {
		internal bool awake, started;

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () where T : class {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (awake && gameObject.activeInHierarchy) Engine.Call (this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (string methodName) {
			Engine.StartCoroutine (this, methodName);
		}

		public static void print (object message) {
			Debug.Log (message);
		}
	}
}
