// Stand-in for the engine (UnityEngine): GameObject, its components, active state, tags, layers,
// finders and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfState = true;
		internal bool dontDestroyOnLoad;
		/// <summary>False for prefabs (templates the host makes): never awake, never found.</summary>
		internal bool live;
		string tagName = "Untagged";
		int layerIndex;
		Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			live = !EngineHost.BuildingPrefab;
			tr = new Transform();
			tr.AttachTo(this);
			this.components.Add(tr);
			EngineHost.RegisterRoot(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return tr; } }

		/// <summary>AddComponent&lt;RectTransform&gt;: the RectTransform replaces the plain Transform.</summary>
		internal void UseRectTransform()
		{
			if (tr is RectTransform) return;
			RectTransform rt = new RectTransform();
			rt.AttachTo(this);
			rt.TakePlaceOf(tr);
			components[components.IndexOf(tr)] = rt;
			tr = rt;
		}
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// The setter accepts any string in this stub, unlike Unity, which throws a UnityException
		/// for a tag that is not defined in the tag manager.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		/// <summary>
		/// Any int is stored here, unlike Unity, which accepts only layers 0 to 31 and reports an
		/// error for other values.
		/// </summary>
		public int layer { get { return layerIndex; } set { layerIndex = value; } }

		public bool activeSelf { get { return activeSelfState; } }
		public bool activeInHierarchy
		{
			get { return live && !destroyed && activeSelfState && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
		}
		[Obsolete("Use activeSelf, activeInHierarchy and SetActive")]
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeSelfState == value) return;
			bool before = activeInHierarchy;
			activeSelfState = value;
			EngineHost.ActiveChanged(this, before);
		}

		public bool CompareTag(string t) { return tagName == t; }

		// Components

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return EngineHost.AddComponent(this, type); }
		public Component AddComponent(string className)
		{
			Type t = EngineHost.FindType(className);
			if (t == null) { Debug.LogError("Can't add component because class '" + className + "' doesn't exist!"); return null; }
			return AddComponent(t);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			Type t = EngineHost.FindType(type);
			return t == null ? null : GetComponent(t);
		}
		public Component[] GetComponents(Type type)
		{
			List<Component> r = new List<Component>();
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}
		public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

		public Component GetComponentInChildren(Type type)
		{
			foreach (Transform t in tr.AllInHierarchy())
			{
				if (!t.gameObject.activeInHierarchy && t != tr) continue;
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			foreach (Transform t in tr.AllInHierarchy())
				if (includeInactive || t.gameObject.activeInHierarchy || !live) r.AddRange(t.gameObject.GetComponents(type));
			return r.ToArray();
		}
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		// Engine shortcut properties (Unity 4)
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		// Messages

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!EngineHost.Deliver(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool any = false;
			foreach (Transform t in tr.AllInHierarchy()) any |= EngineHost.Deliver(t.gameObject, methodName, parameter);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = tr; t != null; t = t.parent) any |= EngineHost.Deliver(t.gameObject, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
		}

		// Finders: active objects only, as in the engine.

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject root in EngineHost.Roots())
			{
				if (!root.activeInHierarchy) continue;
				if (path.Length == 1)
				{
					foreach (Transform t in root.transform.AllInHierarchy())
						if (t.gameObject.name == name && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				else if (root.name == path[0])
				{
					Transform found = root.transform.Find(string.Join("/", path, 1, path.Length - 1));
					if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
		/// a UnityException for it.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject root in EngineHost.Roots())
				foreach (Transform t in root.transform.AllInHierarchy())
					if (t.gameObject.tag == tag && t.gameObject.activeInHierarchy) r.Add(t.gameObject);
			return r.ToArray();
		}
	}
}
