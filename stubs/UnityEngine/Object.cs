// Stand-in for the Unity engine's scene objects (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): a plain scene of GameObjects with components. Nothing is
// drawn; message methods are found by name and run by Host.Frame. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed_;
		private string name_;

		public virtual string name { get { return name_; } set { name_ = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed_; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object o)
		{
			if (!o) return;
			if (o is GameObject go) { go.destroyTree(); return; }
			if (o is Component c) { c.gameObject.components_.Remove(c); c.destroyed_ = true; Host.message(c, "OnDestroy"); return; }
			o.destroyed_ = true;
		}
		public static void Destroy(Object o, float t) { Destroy(o); }
		public static void DestroyObject(Object o) { Destroy(o); }
		public static void DontDestroyOnLoad(Object o) { }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Host.scene_.ToArray()) {
				if (type.IsAssignableFrom(typeof(GameObject))) return go;
				Component c = go.GetComponent(type);
				if (c) return c;
			}
			return null;
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return go.cloneTree();
			if (original is Component c) return c.gameObject.cloneTree().GetComponent(c.GetType());
			return original;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate(original);
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go) go.transform.position = position;
			return o;
		}

		internal Object shallowCopy() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components_ = new List<Component>();
		private bool active_ = true;
		internal bool inScene_;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			inScene_ = inScene;
			if (inScene) Host.scene_.Add(this);
			addComponentOnly(typeof(Transform));
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components_[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeSelf { get { return active_; } }
		public bool activeInHierarchy {
			get { return active_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active_ = value;
			if (!was && activeInHierarchy && inScene_) awakeTree();
		}
		public void SetActiveRecursively(bool value)
		{
			foreach (Transform t in transform.children_.ToArray()) t.gameObject.SetActiveRecursively(value);
			SetActive(value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.type_ != null && !GetComponent(rc.type_)) AddComponent(rc.type_);
			Component c = addComponentOnly(type);
			if (inScene_ && activeInHierarchy) c.awake();
			return c;
		}
		internal Component addComponentOnly(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject_ = this;
			components_.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components_.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed_); }
		public T[] GetComponents<T>() where T : Component { return components_.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(true); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var list = new List<T>(components_.OfType<T>());
			foreach (Transform t in transform.children_)
				if (includeInactive || t.gameObject.activeSelf) list.AddRange(t.gameObject.GetComponentsInChildren<T>(includeInactive));
			return list.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components_.ToArray()) Host.message(c, methodName, value);
		}
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value); }
		public void BroadcastMessage(string methodName, object value)
		{
			SendMessage(methodName, value);
			foreach (Transform t in transform.children_.ToArray()) t.gameObject.BroadcastMessage(methodName, value);
		}

		/// <summary>Finds an active object of the scene by name, or by a path of names from a root.</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Host.scene_.ToArray()) {
				if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				int i = path.Length - 1;
				while (i > 0 && t.parent != null && t.parent.name == path[i - 1]) { t = t.parent; i--; }
				if (i == 0 && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}

		internal void awakeTree()
		{
			foreach (Component c in components_.ToArray()) c.awake();
			foreach (Transform t in transform.children_.ToArray())
				if (t.gameObject.activeSelf) t.gameObject.awakeTree();
		}

		internal void destroyTree()
		{
			if (destroyed_) return;
			foreach (Transform t in transform.children_.ToArray()) t.gameObject.destroyTree();
			foreach (Component c in components_.ToArray()) { if (c.awoken_) Host.message(c, "OnDestroy"); c.destroyed_ = true; }
			destroyed_ = true;
			Host.scene_.Remove(this);
			if (transform.parent != null) transform.parent.children_.Remove(transform);
		}

		/// <summary>Copies this object with its children and components, as Unity's Instantiate: fields
		/// are copied, and references inside the copied tree point at the copies.</summary>
		internal GameObject cloneTree()
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = copyTree(map, null);
			copy.name = name + "(Clone)";
			foreach (Object o in map.Values)
				if (o is Component c && !(c is Transform)) remap(c, map);
			if (copy.activeInHierarchy) copy.awakeTree();
			return copy;
		}

		private GameObject copyTree(Dictionary<Object, Object> map, Transform parent)
		{
			var go = new GameObject(name, true) { active_ = active_, tag = tag, layer = layer };
			map[this] = go;
			go.transform.localPosition = transform.localPosition;
			go.transform.localRotation = transform.localRotation;
			go.transform.localScale = transform.localScale;
			map[transform] = go.transform;
			if (parent != null) { go.transform.parent_ = parent; parent.children_.Add(go.transform); }
			foreach (Component c in components_.Skip(1)) {
				Component cc = (Component)c.shallowCopy();
				cc.gameObject_ = go; cc.awoken_ = false; cc.started_ = false; cc.coroutines_ = new List<Coroutine>();
				go.components_.Add(cc);
				map[c] = cc;
			}
			foreach (Transform t in transform.children_) t.gameObject.copyTree(map, go.transform);
			return go;
		}

		private static void remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.GetValue(c) is Object v && map.TryGetValue(v, out Object n)) f.SetValue(c, n);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject gameObject_;
		internal bool awoken_, started_;
		internal List<Coroutine> coroutines_ = new List<Coroutine>();

		public GameObject gameObject { get { return gameObject_; } }
		public Transform transform { get { return gameObject_.transform; } }
		public override string name { get { return gameObject_.name; } set { gameObject_.name = value; } }
		public string tag { get { return gameObject_.tag; } set { gameObject_.tag = value; } }
		public Renderer renderer { get { return gameObject_.renderer; } }
		public Collider collider { get { return gameObject_.collider; } }
		public T GetComponent<T>() where T : Component { return gameObject_.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject_.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject_.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject_.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return gameObject_.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null) { gameObject_.SendMessage(methodName, value); }

		internal void awake()
		{
			if (awoken_) return;
			awoken_ = true;
			Host.message(this, "Awake");
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			coroutines_.Add(co);
			co.step();
			return co;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartCoroutine((IEnumerator)Host.message(this, methodName, value));
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines_) co.done_ = true;
			coroutines_.Clear();
		}
		public void Invoke(string methodName, float time) { StartCoroutine(Host.invokeLater(this, methodName, time)); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		internal Transform parent_;
		internal readonly List<Transform> children_ = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world position, as in Unity.</summary>
		public Transform parent {
			get { return parent_; }
			set {
				Vector3 world = position;
				if (parent_ != null) parent_.children_.Remove(this);
				parent_ = value;
				if (value != null) value.children_.Add(this);
				position = world;
			}
		}
		public Vector3 position {
			get { return parent_ == null ? localPosition : parent_.position + localPosition; }
			set { localPosition = parent_ == null ? value : value - parent_.position; }
		}
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public int childCount { get { return children_.Count; } }
		public Transform GetChild(int index) { return children_[index]; }
		public Transform root { get { return parent_ == null ? this : parent_.root; } }

		/// <summary>Finds a child by name, or a descendant by a path of names.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children_.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
		public IEnumerator GetEnumerator() { return children_.ToList().GetEnumerator(); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds_;
		public WaitForSeconds(float seconds) { seconds_ = seconds; }
	}

	/// <summary>A running coroutine: stepped once a frame after Update until its routine ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		private readonly MonoBehaviour owner_;
		private readonly IEnumerator routine_;
		private object wait_;
		private float until_;
		private readonly int startFrame_ = Host.frameCount_;
		internal bool done_;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { owner_ = owner; routine_ = routine; done_ = routine == null; }

		internal void step()
		{
			if (done_) return;
			if (!owner_ || !owner_.gameObject.activeInHierarchy) { done_ = true; return; }
			if (wait_ is WaitForSeconds && Time.time < until_) return;
			if (wait_ is WWW www && !www.isDone) return;
			if (wait_ is Coroutine co && !co.done_) return;
			if (!routine_.MoveNext()) { done_ = true; return; }
			wait_ = routine_.Current;
			if (wait_ is WaitForSeconds w) until_ = Time.time + w.seconds_;
		}

		internal static void runAll()
		{
			foreach (GameObject go in Host.scene_.ToArray())
				foreach (Component c in go.components_.ToArray()) {
					foreach (Coroutine co in c.coroutines_.ToArray())
						if (co.startFrame_ != Host.frameCount_) co.step();
					c.coroutines_.RemoveAll(co => co.done_);
				}
		}
	}
}
