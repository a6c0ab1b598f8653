// Stand-in for the Unity engine's player loop, and the host-facing entry the example and the
// tests use: register scene builders, load a scene, step frames, report touches, contacts and
// the app going to the background. Contacts are not computed: the host reports them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static List<GameObject> objects = new List<GameObject>();
		private static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static string pendingLevel;
		private static bool touchDown;
		private static bool touchUp;

		// The live objects of the current scene.
		public static IEnumerable<GameObject> Objects
		{
			get { return objects.ToArray(); }
		}

		// Starts afresh: no scene, no assets, time at zero, saves kept in the given folder.
		public static void Reset(string dataPath, int seed)
		{
			UnloadScene();
			scenes.Clear();
			Resources.assets.Clear();
			Directory.CreateDirectory(dataPath);
			Application.persistentDataPath = dataPath;
			Random.seed = seed;
			Time.timeScale = 1f;
			Time.time = 0f;
			Time.realtimeSinceStartup = 0f;
			pendingLevel = null;
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		// Takes an object out of the scene: a prefab or a resource that Instantiate copies.
		public static void MakeAsset(GameObject asset)
		{
			Unregister(asset);
			foreach (Transform child in asset.transform.children) {
				MakeAsset(child.gameObject);
			}
		}

		public static void AddResource(string path, GameObject asset)
		{
			MakeAsset(asset);
			Resources.assets[path] = asset;
		}

		public static void LoadScene(string name)
		{
			UnloadScene();
			Application.loadedLevelName = name;
			scenes[name]();
		}

		private static void UnloadScene()
		{
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null) {
					Object.Destroy(go);
				}
			}
			objects = new List<GameObject>();
			doomed.Clear();
		}

		// The touch as mouse button 0, seen by the next frame.
		public static void Touch(bool down)
		{
			touchDown |= down;
			touchUp |= !down;
		}

		// The app goes to the background (true) or comes back (false).
		public static void ApplicationPause(bool paused)
		{
			Broadcast("OnApplicationPause", paused);
		}

		// One frame of the given real length: Start for new scripts, Update, animations, due
		// Invokes and delayed destroys, then a level load asked for during the frame.
		public static void Step(float seconds)
		{
			Input.buttonDown = touchDown;
			Input.buttonUp = touchUp;
			touchDown = touchUp = false;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += seconds;

			foreach (Behaviour b in Behaviours()) {
				if (!b.started && b.Running) {
					b.started = true;
					b.EngineStart();
				}
			}
			foreach (Behaviour b in Behaviours()) {
				if (b.started && b.Running && b is MonoBehaviour) {
					Call(b, "Update", null);
				}
			}
			foreach (Behaviour b in Behaviours()) {
				if (b.started && b.Running && b is Animation) {
					((Animation)b).Advance(Time.deltaTime);
				}
			}
			foreach (Behaviour b in Behaviours()) {
				if (b is MonoBehaviour && !b.destroyed) {
					((MonoBehaviour)b).RunInvokes(Time.deltaTime);
				}
			}
			foreach (KeyValuePair<Object, float> pair in doomed.ToArray()) {
				doomed.Remove(pair);
				if (pair.Value - Time.deltaTime <= 0f) {
					Object.Destroy(pair.Key);
				} else {
					doomed.Add(new KeyValuePair<Object, float>(pair.Key, pair.Value - Time.deltaTime));
				}
			}
			Input.buttonDown = Input.buttonUp = false;
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		// A contact between two objects, reported to the scripts of both: as a trigger when
		// either collider is one, else as a collision. Nothing happens unless both colliders are
		// enabled on live, active objects.
		public static bool Contact(GameObject a, GameObject b, bool enter)
		{
			if (!Touching(a) || !Touching(b)) {
				return false;
			}
			bool trigger = a.collider.isTrigger || b.collider.isTrigger;
			string message = (trigger ? "OnTrigger" : "OnCollision") + (enter ? "Enter" : "Exit");
			a.SendMessage(message, trigger ? (object)b.collider : new Collision(b.collider));
			b.SendMessage(message, trigger ? (object)a.collider : new Collision(a.collider));
			return true;
		}

		private static bool Touching(GameObject go)
		{
			return go != null && go.active && go.collider != null && go.collider.enabled;
		}

		public static void Broadcast(string methodName, object value)
		{
			foreach (GameObject go in Objects) {
				if (go.active) {
					go.SendMessage(methodName, value);
				}
			}
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void Unregister(GameObject go)
		{
			objects.Remove(go);
		}

		internal static void DestroyLater(Object obj, float seconds)
		{
			doomed.Add(new KeyValuePair<Object, float>(obj, seconds));
		}

		private static List<Behaviour> Behaviours()
		{
			List<Behaviour> found = new List<Behaviour>();
			foreach (GameObject go in objects) {
				foreach (Component c in go.components) {
					if (c is Behaviour) {
						found.Add((Behaviour)c);
					}
				}
			}
			return found;
		}

		// Calls a script's method by name, private ones too, with no argument or one.
		public static void Call(Component target, string methodName, object value)
		{
			Type type = target.GetType();
			string key = type.FullName + "." + methodName + (value == null ? "" : "/" + value.GetType().Name);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method)) {
				Type[] args = value == null ? Type.EmptyTypes : new Type[] { value.GetType() };
				for (Type t = type; method == null && t != null; t = t.BaseType) {
					method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
				}
				methods[key] = method;
			}
			if (method != null) {
				try {
					method.Invoke(target, value == null ? null : new object[] { value });
				} catch (TargetInvocationException e) {
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}
	}
}
