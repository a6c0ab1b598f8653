// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform,
// Behaviour and MonoBehaviour, as the 3.x-era scripts use them. Plain: no rendering or physics.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		// With a delay the object goes after that many seconds of scaled time.
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) {
				return;
			}
			if (t > 0f) {
				Engine.DestroyLater(obj, t);
			} else {
				// The object goes at once here, while Unity delays even an undelayed Destroy until
				// after the current Update loop.
				obj.DestroyNow();
			}
		}

		internal virtual void DestroyNow()
		{
			destroyed = true;
		}

		public static Object Instantiate(Object original)
		{
			// The clone is put at the origin with no rotation, whereas Unity's one-argument
			// Instantiate keeps the original's position and rotation.
			return Instantiate(original, Vector3.zero, Quaternion.identity);
		}

		// Clones a GameObject with its children and its components' field values; references
		// to objects inside the clone point at their copies, as in Unity.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here. Unity also takes a component, cloning its
			// whole object and returning the copy of that component.
			GameObject source = original as GameObject;
			Dictionary<object, object> copies = new Dictionary<object, object>();
			GameObject copy = source.CloneTree(copies);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (object clone in copies.Values) {
				if (clone is Component) {
					RemapFields(clone, copies);
				}
			}
			return copy;
		}

		private static void RemapFields(object clone, Dictionary<object, object> copies)
		{
			for (System.Type type = clone.GetType(); type != typeof(Component); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = field.GetValue(clone);
					object mapped;
					if (value != null && copies.TryGetValue(value, out mapped)) {
						field.SetValue(clone, mapped);
					} else if (value is Object[] array) {
						Object[] fresh = (Object[])array.Clone();
						for (int i = 0; i < fresh.Length; i++) {
							if ((object)fresh[i] != null && copies.TryGetValue(fresh[i], out mapped)) {
								fresh[i] = (Object)mapped;
							}
						}
						field.SetValue(clone, fresh);
					}
				}
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool isActive = true;
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.Register(this);
		}

		// Unity 3.x: active is this object's own flag; children keep theirs.
		public bool active
		{
			get { return isActive; }
			set {
				if (isActive == value) {
					return;
				}
				isActive = value;
				if (!value) {
					foreach (Component c in components.ToArray()) {
						c.Disabled();
					}
				}
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.SetActiveRecursively(state);
			}
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) {
				if (c is T found && !c.destroyed) {
					return found;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T found = active ? GetComponent<T>() : null;
			for (int i = 0; found == null && i < transform.childCount; i++) {
				found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// No Awake or OnEnable runs here, while Unity calls them as the component is added to
			// an active object.
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		// Calls the named method on every script of this object that has it.
		public void SendMessage(string methodName, object value)
		{
			// A method that no script has is skipped silently here. Unity's SendMessage by default
			// logs an error when nothing receives it.
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour && !c.destroyed) {
					Engine.Call(c, methodName, value);
				}
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.Objects) {
				// Only the whole name matches here. Unity's Find also takes a path of names joined
				// by slashes.
				if (go.name == name && go.active) {
					return go;
				}
			}
			return null;
		}

		internal GameObject CloneTree(Dictionary<object, object> copies)
		{
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy.layer = layer;
			copy.isActive = isActive;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			copies[this] = copy;
			copies[transform] = copy.transform;
			foreach (Component c in components) {
				if (!(c is Transform)) {
					Component clone = c.CloneFor(copy);
					copies[c] = clone;
				}
			}
			foreach (Transform child in transform.children) {
				GameObject childCopy = child.gameObject.CloneTree(copies);
				childCopy.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		// Every script of the tree hears OnDisable before anything in it goes, as in Unity.
		internal override void DestroyNow()
		{
			if (destroyed) {
				return;
			}
			DisableTree();
			transform.SetParent(null, false);
			RemoveTree();
		}

		private void DisableTree()
		{
			if (active) {
				foreach (Component c in components.ToArray()) {
					c.Disabled();
				}
			}
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.DisableTree();
			}
		}

		private void RemoveTree()
		{
			destroyed = true;
			foreach (Component c in components) {
				c.Removed();
				c.destroyed = true;
			}
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.RemoveTree();
			}
			Engine.Unregister(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return gameObject.GetComponentInChildren<T>();
		}

		internal virtual Component CloneFor(GameObject owner)
		{
			// Every field is copied, private ones too. Unity's Instantiate copies only serialized
			// fields and gives the others their initial values.
			Component clone = (Component)MemberwiseClone();
			clone.gameObject = owner;
			owner.components.Add(clone);
			return clone;
		}

		// Called when this component stops running: its object deactivated or destroyed.
		internal virtual void Disabled()
		{
		}

		// Called once as this component goes, after Disabled.
		internal virtual void Removed()
		{
		}

		internal override void DestroyNow()
		{
			if (destroyed) {
				return;
			}
			if (gameObject.active) {
				Disabled();
			}
			Removed();
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		// World values add the parents' offsets; the stand-in has no rotation or scale maths.
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = value; }
		}

		// Setting the parent keeps the world position, as in Unity.
		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform newParent, bool keepWorld)
		{
			Vector3 world = position;
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
			}
			if (keepWorld) {
				position = world;
			}
		}

		public int childCount { get { return children.Count; } }

		public int GetChildCount()
		{
			return children.Count;
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void Rotate(float x, float y, float z)
		{
			localRotation = localRotation * Quaternion.Euler(x, y, z);
		}

		internal override Component CloneFor(GameObject owner)
		{
			return owner.transform;
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;
		internal bool started;

		public bool enabled
		{
			get { return isEnabled; }
			set {
				// Re-enabling is not reported here either, while Unity calls OnEnable when a
				// disabled script on an active object is enabled again.
				if (isEnabled && !value && gameObject.active) {
					Disabled();
				}
				isEnabled = value;
			}
		}

		internal bool Running
		{
			get { return isEnabled && !destroyed && gameObject.active; }
		}

		internal virtual void EngineStart()
		{
		}

		internal override Component CloneFor(GameObject owner)
		{
			Behaviour clone = (Behaviour)base.CloneFor(owner);
			clone.started = false;
			return clone;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		private List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();

		// Calls the named method after the delay, in seconds of scaled time.
		public void Invoke(string methodName, float time)
		{
			invokes.Add(new KeyValuePair<string, float>(methodName, time));
		}

		public bool IsInvoking()
		{
			return invokes.Count > 0;
		}

		public bool IsInvoking(string methodName)
		{
			return invokes.Exists(i => i.Key == methodName);
		}

		public void CancelInvoke()
		{
			invokes.Clear();
		}

		public void CancelInvoke(string methodName)
		{
			invokes.RemoveAll(i => i.Key == methodName);
		}

		internal void RunInvokes(float deltaTime)
		{
			if (invokes.Count == 0) {
				return;
			}
			List<KeyValuePair<string, float>> waiting = invokes;
			invokes = new List<KeyValuePair<string, float>>();
			List<string> due = new List<string>();
			foreach (KeyValuePair<string, float> i in waiting) {
				if (i.Value - deltaTime <= 0f) {
					due.Add(i.Key);
				} else {
					invokes.Add(new KeyValuePair<string, float>(i.Key, i.Value - deltaTime));
				}
			}
			foreach (string methodName in due) {
				if (!destroyed) {
					Engine.Call(this, methodName, null);
				}
			}
		}

		internal override void EngineStart()
		{
			Engine.Call(this, "Start", null);
		}

		internal override void Disabled()
		{
			if (enabled) {
				Engine.Call(this, "OnDisable", null);
			}
		}

		// As in Unity, only a script that has run hears OnDestroy.
		internal override void Removed()
		{
			if (started) {
				Engine.Call(this, "OnDestroy", null);
			}
		}

		internal override Component CloneFor(GameObject owner)
		{
			MonoBehaviour clone = (MonoBehaviour)base.CloneFor(owner);
			clone.invokes = new List<KeyValuePair<string, float>>();
			return clone;
		}
	}
}
