// Stand-in for the Unity engine (Unity 3/4): the object model (Object, GameObject, Component,
// Transform, Behaviour, MonoBehaviour), messages, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

// The game imports this namespace (4 files) but uses nothing from it; a namespace needs a type to exist.
namespace UnityEngine.Networking { internal static class NamespaceMarker { } }

namespace UnityEngine
{
	public class Object
	{
		string _name;
		[NonSerialized] internal bool destroyed;
		public virtual string name { get { return _name ?? ""; } set { _name = value; } }

		static bool alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (!alive(a) || !alive(b)) return alive(a) == alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return alive(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || o == null && !alive(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Engine.clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.clone(original, t => { t.position = position; t.rotation = rotation; });
		}
		public static void Destroy(Object obj) { if (alive(obj)) Engine.pendingDestroy.Add(obj); }
		public static void DestroyImmediate(Object obj) { Engine.destroy(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.sceneObjects())
				if (go.active) {
					if (type.IsInstanceOfType(go)) found.Add(go);
					found.AddRange(go.components.Where(c => type.IsInstanceOfType(c)));
				}
			return found.ToArray();
		}
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum NetworkDisconnection { LostConnection, Disconnected }
	[AttributeUsage(AttributeTargets.Method)] public sealed class RPC : Attribute { }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelf = true, asset, keep;
		[NonSerialized] Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			_transform = AddComponent<Transform>();
		}

		internal bool isAsset { get { return transform.root.gameObject.asset; } }
		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		// Unity 3: `active` is this object's own flag; SetActiveRecursively sets the whole subtree.
		public bool active
		{
			get { return activeSelf && !destroyed; }
			set { activeSelf = value; if (value) Engine.awaken(this); }
		}
		public void SetActiveRecursively(bool state)
		{
			activeSelf = state;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
			if (state) Engine.awaken(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			components.Add(c);
			Engine.added(c);
			return c;
		}
		public Component AddComponent(string className)
		{
			Type t = Engine.findType(className);
			if (t == null) { Debug.LogError("AddComponent: the class " + className + " was not found"); return null; }
			return AddComponent(t);
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return destroyed ? null : components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() where T : Component { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type type)
		{
			var found = new List<Component>();
			if (!active) return found.ToArray();
			found.AddRange(components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
			foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren(type));
			return found.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (!active) return;   // messages are not sent to inactive objects
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed) received |= Engine.call(mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			for (Transform t = transform; t != null; t = t.parent)
				foreach (Component c in t.gameObject.components.ToArray())
					if (c is MonoBehaviour mb && !c.destroyed) received |= Engine.call(mb, methodName, null);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Finds an active object by name, or by a path of names ("/Root/Child").
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool fromRoot = name.StartsWith("/");
			foreach (GameObject go in Engine.sceneObjects()) {
				if (!go.active) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 1; i >= (fromRoot ? 1 : 0) && match; i--) {
					if (t == null || t.name != parts[i]) match = false;
					else if (i > (fromRoot ? 1 : 0)) t = t.parent;
				}
				if (match && (!fromRoot || t.parent == null)) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } internal set { _gameObject = value; } }
		public override string name { get { return gameObject != null ? gameObject.name : base.name; } set { if (gameObject != null) gameObject.name = value; } }
		public Transform transform { get { return gameObject?.transform; } }
		public Renderer renderer { get { return gameObject?.renderer; } }
		public AudioSource audio { get { return gameObject?.audio; } }
		public GUIText guiText { get { return gameObject?.guiText; } }
		public GUITexture guiTexture { get { return gameObject?.guiTexture; } }
		public ParticleEmitter particleEmitter { get { return gameObject?.particleEmitter; } }
		public Collider collider { get { return gameObject?.collider; } }

		public T GetComponent<T>() where T : Component { return gameObject?.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return gameObject?.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject?.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject?.GetComponentsInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type t) { return gameObject?.GetComponentsInChildren(t); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessageUpwards(methodName, options); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		// Like Unity, switching a script of an awake, active object on or off sends it OnEnable / OnDisable.
		public bool enabled
		{
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour mb && mb.awoken && !destroyed && gameObject.active) Engine.call(mb, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, at = Time.time + time }); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(p => p.owner == (object)this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(p => p.owner == (object)this && p.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.startCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.method(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return Engine.startCoroutine(this, routine);
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal bool done;
		internal int frame;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Transform : Component
	{
		[NonSerialized] Transform _parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return _parent; }
			set {
				Vector3 p = position; Quaternion r = rotation;
				_parent?.children.Remove(this);
				_parent = value;
				// Keeps the world position and rotation, as Unity does, but leaves localScale
				// unchanged, so the world scale changes under a scaled parent; Unity instead
				// adjusts localScale to keep the world scale.
				value?.children.Add(this);
				position = p; rotation = r;
			}
		}
		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
		internal Vector3 lossyScale
		{
			get { Vector3 s = _parent == null ? new Vector3(1, 1, 1) : _parent.lossyScale; return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z); }
		}
		public Vector3 position
		{
			get {
				if (_parent == null) return localPosition;
				Vector3 s = _parent.lossyScale;
				return _parent.position + _parent.rotation * new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
			}
			set {
				if (_parent == null) { localPosition = value; return; }
				Vector3 s = _parent.lossyScale, v = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
				localPosition = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
			}
		}
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }

		// Rotates by angle degrees around an axis in the transform's own space (Unity's default, Space.Self).
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		public Transform FindChild(string name) { return Find(name); }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
	}
}
