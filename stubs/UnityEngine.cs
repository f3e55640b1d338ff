// Stand-in for the Unity engine's object model and player loop, which cannot run here. No rendering, no
// layout: objects, components, their messages, Invoke, coroutines and scene loads, driven by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		// Copies the object's tree with its components; fields that point inside the tree point at the copies.
		public static T Instantiate<T>(T original) where T : Object {
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var copies = new Dictionary<Object, Object>();
			GameObject copy = source.copyTree(copies);
			foreach (var pair in copies) {
				if (pair.Key is Component) {
					copyFields(pair.Key, pair.Value, copies);
				}
			}
			copy.name = source.name + "(Clone)";
			return (T)copies[original];
		}

		static void copyFields(Object from, Object to, Dictionary<Object, Object> copies) {
			for (Type type = from.GetType(); type != null; type = type.BaseType) {
				// Private fields are copied too unless NonSerialized, where Unity copies only
				// serialized ones; and a List or other non-Object value is shared by original and
				// copy rather than duplicated as in Unity.
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!field.IsDefined(typeof(NonSerializedAttribute))) {
						object value = field.GetValue(from);
						field.SetValue(to, value is Object inTree && copies.ContainsKey(inTree) ? copies[inTree] : value);
					}
				}
			}
		}

		/// <summary>
		/// Only a GameObject is taken here; passing a component throws InvalidCastException, while
		/// Unity keeps the component's object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).kept = true;
		}

		/// <summary>
		/// Destruction is immediate here, with OnDisable and OnDestroy run and the object detached
		/// at once, whereas Unity destroys at the end of the frame; a component passed in throws
		/// InvalidCastException instead of being removed.
		/// </summary>
		public static void Destroy(Object target) {
			GameObject gameObject = (GameObject)target;
			gameObject.destroy();
			gameObject.transform.SetParent(null);
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool inScene = true, kept;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] components) {
			this.name = name;
			transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (Type type in components) {
				if (!typeof(Transform).IsAssignableFrom(type)) {
					AddComponent(type);
				}
			}
			PlayerLoop.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// Like Unity's serializer, fills the component's null public List fields with empty lists.
		public Component AddComponent(Type type) {
			var component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>) && field.GetValue(component) == null) {
					field.SetValue(component, Activator.CreateInstance(field.FieldType));
				}
			}
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Inactive children are searched too, unlike Unity's default, which skips inactive
		/// objects.
		/// </summary>
		public T GetComponentInChildren<T>() {
			T found = GetComponent<T>();
			foreach (Transform child in transform) {
				if (found == null) {
					found = child.gameObject.GetComponentInChildren<T>();
				}
			}
			return found;
		}

		public static GameObject Find(string name) {
			return PlayerLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public void SendMessage(string methodName, object value = null) {
			object[] args = value == null ? new object[0] : new[] { value };
			if (!components.OfType<MonoBehaviour>().Select(m => m.call(methodName, args)).ToList().Contains(true)) {
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		// Awake and OnEnable, or OnDisable, for this object and its active children.
		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) {
				changed(value);
			}
		}

		void changed(bool active) {
			if (!inScene) {
				return;
			}
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
				if (active) {
					behaviour.enable();
				} else {
					behaviour.disable();
				}
			}
			foreach (Transform child in transform) {
				if (child.gameObject.activeSelf) {
					child.gameObject.changed(active);
				}
			}
		}

		internal GameObject root {
			get { return transform.parent == null ? this : transform.parent.gameObject.root; }
		}

		internal GameObject copyTree(Dictionary<Object, Object> copies) {
			var copy = new GameObject(name, transform.GetType());
			copy.activeSelf = activeSelf;
			copies[this] = copy;
			copies[transform] = copy.transform;
			foreach (Component component in components) {
				if (component != transform) {
					copies[component] = copy.AddComponent(component.GetType());
				}
			}
			foreach (Transform child in transform) {
				child.gameObject.copyTree(copies).transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		// Takes the object and its children out of the scene, with OnDestroy: no more messages, invokes or coroutines.
		internal void destroy() {
			if (inScene && activeInHierarchy) {
				changed(false);
			}
			unregister();
		}

		internal void unregister() {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList()) {
				behaviour.call("OnDestroy");
			}
			inScene = false;
			PlayerLoop.objects.Remove(this);
			foreach (Transform child in transform) {
				child.gameObject.unregister();
			}
		}
	}

	public class Component : Object {
		[field: NonSerialized]
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			return gameObject.GetComponentInChildren<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized]
		internal bool awoken, started;

		public void Invoke(string methodName, float time) {
			PlayerLoop.invokes.Add(new PlayerLoop.Call { owner = this, method = methodName, due = Time.time + time });
		}

		// Runs the routine to its first yield.
		public void StartCoroutine(IEnumerator routine) {
			PlayerLoop.step(new PlayerLoop.Routine { owner = this, body = routine });
		}

		internal void enable() {
			if (!awoken) {
				awoken = true;
				call("Awake");
			}
			if (enabled) {
				call("OnEnable");
			}
		}

		internal void disable() {
			if (awoken && enabled) {
				call("OnDisable");
			}
		}

		// Calls a message method, private ones too; what it throws is logged, as Unity does.
		internal bool call(string methodName, params object[] args) {
			MethodInfo method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			if (method == null || !gameObject.inScene) {
				return false;
			}
			try {
				method.Invoke(this, args.Select((arg, i) => Convert.ChangeType(arg, method.GetParameters()[i].ParameterType)).ToArray());
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
			return true;
		}
	}

	public class Transform : Component, IEnumerable {
		[NonSerialized]
		Transform parentTransform;
		[NonSerialized]
		List<Transform> children = new List<Transform>();
		Vector3 angles;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
		}

		public void SetParent(Transform parent, bool worldPositionStays = true) {
			Vector3 world = position;
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = parent;
			if (parent != null) {
				parent.children.Add(this);
			}
			if (worldPositionStays) {
				position = world;
			}
		}

		public Vector3 position {
			// Positions only add up local offsets, ignoring the parents' rotation and scale that
			// Unity applies.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		// Read back in [0, 360), as Unity's are.
		public Vector3 eulerAngles {
			get { return angles; }
			set { angles = new Vector3(degrees(value.x), degrees(value.y), degrees(value.z)); }
		}

		static float degrees(float angle) {
			return (angle % 360 + 360) % 360;
		}

		public IEnumerator GetEnumerator() {
			return children.ToList().GetEnumerator();
		}
	}

	public class RectTransform : Transform {
	}

	// The host's entry point: registers the scenes and runs frames of 1/60 s of game time, with no real waiting.
	public static class PlayerLoop {
		internal class Call {
			public MonoBehaviour owner;
			public string method;
			public float due;
		}

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float due;
		}

		public static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static readonly List<Call> invokes = new List<Call>();
		static readonly List<Routine> routines = new List<Routine>();
		internal static int? pendingScene;
		public static bool quit;

		public static void RegisterScene(string name, Action build) {
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		internal static int sceneIndex(string name) {
			return scenes.FindIndex(scene => scene.Key == name);
		}

		// A prefab is never awakened, updated or found; its clones are ordinary scene objects.
		public static GameObject MakePrefab(GameObject prefab) {
			prefab.unregister();
			return prefab;
		}

		// Releases the key for the next frame.
		public static void Release(KeyCode key) {
			Input.released = key;
		}

		public static void Run(float seconds) {
			for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) {
				Frame();
			}
		}

		public static void Frame() {
			Time.time += Time.deltaTime;
			if (pendingScene != null) {
				int index = pendingScene.Value;
				pendingScene = null;
				foreach (GameObject gameObject in objects.Where(o => !o.root.kept).ToList()) {
					gameObject.destroy();
				}
				scenes[index].Value();
			}
			// Awake and OnEnable of objects made since the last frame run here, at the next frame,
			// whereas Unity runs them as soon as an active object is created.
			foreach (MonoBehaviour behaviour in behaviours().Where(b => !b.awoken)) {
				behaviour.enable();
			}
			foreach (MonoBehaviour behaviour in behaviours().Where(b => b.awoken && b.enabled && !b.started && b.gameObject.activeInHierarchy)) {
				behaviour.started = true;
				behaviour.call("Start");
			}
			foreach (MonoBehaviour behaviour in behaviours().Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy)) {
				behaviour.call("Update");
			}
			Input.released = null;
			foreach (Call due in invokes.Where(i => i.due <= Time.time).ToList()) {
				invokes.Remove(due);
				due.owner.call(due.method);
			}
			foreach (Routine due in routines.Where(r => r.due <= Time.time).ToList()) {
				routines.Remove(due);
				if (due.owner.gameObject.inScene && due.owner.gameObject.activeInHierarchy) {
					step(due);
				}
			}
		}

		static List<MonoBehaviour> behaviours() {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		// Runs the routine to its next yield: null or a number waits a frame, WaitForSeconds its time.
		internal static void step(Routine routine) {
			try {
				if (!routine.body.MoveNext()) {
					return;
				}
			} catch (Exception e) {
				Debug.LogError(e);
				return;
			}
			var wait = routine.body.Current as WaitForSeconds;
			routine.due = Time.time + (wait != null ? wait.seconds : Time.deltaTime / 2);
			routines.Add(routine);
		}

		// Empties the scenes and everything in them.
		public static void Reset() {
			foreach (GameObject gameObject in objects.ToList()) {
				gameObject.destroy();
			}
			scenes.Clear();
			invokes.Clear();
			routines.Clear();
			pendingScene = null;
			quit = false;
		}
	}
}
