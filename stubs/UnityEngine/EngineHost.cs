// Stand-in for the engine (UnityEngine): the player loop. It keeps the live objects, calls the
// components' messages every frame (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI,
// OnDisable, OnDestroy), runs coroutines and Invoke, delivers SendMessage by reflection (private
// methods too), destroys at the end of the frame, and switches the scenes that the host registers.
// The host (player/ and the tests) drives it through the public members of this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		class SceneEntry { public int index; public string name; public Action build; }

		class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float rate; }

		static readonly List<SceneEntry> scenes = new List<SceneEntry>();
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Component> all = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static int prefabDepth, loadingDepth;
		static SceneEntry pendingLoad;
		static bool pendingAdditive;
		static AsyncOperation pendingOperation;

		/// <summary>Exceptions thrown by the project's scripts; the engine logs them and goes on.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>True once Application.Quit was called.</summary>
		public static bool QuitRequested { get; internal set; }
		public static int LoadedLevel { get; private set; }
		public static string LoadedLevelName { get; private set; }

		// Scenes

		/// <summary>The builder creates the scene's objects and sets their inspector values.</summary>
		public static void RegisterScene(int index, string name, Action build)
		{
			scenes.RemoveAll(s => s.index == index || s.name == name);
			scenes.Add(new SceneEntry { index = index, name = name, build = build });
		}
		public static bool HasScene(string name) { return FindScene(name) != null; }
		public static bool HasScene(int index) { return FindScene(index) != null; }

		static SceneEntry FindScene(string name) { return scenes.Find(s => s.name == name); }
		static SceneEntry FindScene(int index) { return scenes.Find(s => s.index == index); }

		/// <summary>Loads at once, as the player does for its first scene.</summary>
		public static void LoadScene(int index) { DoLoad(Require(FindScene(index), index.ToString()), false); }
		public static void LoadScene(string name) { DoLoad(Require(FindScene(name), name), false); }

		static SceneEntry Require(SceneEntry e, string what)
		{
			if (e == null) throw new ArgumentException("Scene '" + what + "' is not registered");
			return e;
		}

		internal static AsyncOperation RequestLoad(int index, bool additive) { return Request(FindScene(index), index.ToString(), additive); }
		internal static AsyncOperation RequestLoad(string name, bool additive) { return Request(FindScene(name), name, additive); }

		static AsyncOperation Request(SceneEntry e, string what, bool additive)
		{
			if (e == null)
			{
				Debug.LogError("Level '" + what + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			pendingLoad = e;
			pendingAdditive = additive;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		static void DoLoad(SceneEntry e, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject root in roots.ToArray())
					if (!root.dontDestroyOnLoad) DestroyNow(root);
			}
			LoadedLevel = e.index;
			LoadedLevelName = e.name;
			int first = all.Count;
			loadingDepth++;
			try { e.build(); }
			finally { loadingDepth--; }
			foreach (Component c in all.GetRange(first, all.Count - first).ToArray())
				if (!c.destroyed && c.gameObject.activeInHierarchy) Awaken(c);
			foreach (Component c in all.ToArray())
				if (c is MonoBehaviour && !c.destroyed && c.gameObject.activeInHierarchy) Call(c, "OnLevelWasLoaded", e.index, false);
		}

		/// <summary>Objects made inside build are prefabs: templates that only Instantiate brings to life.</summary>
		public static T MakePrefab<T>(Func<T> build)
		{
			prefabDepth++;
			try { return build(); }
			finally { prefabDepth--; }
		}
		internal static bool BuildingPrefab { get { return prefabDepth > 0; } }

		/// <summary>Drops every object, coroutine and timer, and starts time again; scenes stay registered.</summary>
		public static void Reset()
		{
			foreach (GameObject root in roots.ToArray()) DestroyNow(root);
			roots.Clear(); all.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
			pendingLoad = null; pendingOperation = null;
			Exceptions.Clear();
			QuitRequested = false;
			LoadedLevel = -1; LoadedLevelName = string.Empty;
			Time.ResetClock();
			Input.ResetState();
			PhysicsEvents.ResetState();
			GUI.ResetState();
			PlayerPrefs.ResetState();
			global::NGUIHost.ResetState();
			PowerUI.UI.ResetState();
			global::Unibiller.ResetState();
			OpenedUrls.Clear();
			LogLines.Clear();
		}

		// Object registry

		internal static void RegisterRoot(GameObject go) { if (go.live && !roots.Contains(go)) roots.Add(go); }
		internal static void UnregisterRoot(GameObject go) { roots.Remove(go); }
		internal static GameObject[] Roots() { return roots.ToArray(); }

		internal static List<Object> FindLive(Type type)
		{
			List<Object> r = new List<Object>();
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				foreach (GameObject root in roots.ToArray())
					foreach (Transform t in root.transform.AllInHierarchy())
						if (t.gameObject.activeInHierarchy) r.Add(t.gameObject);
				return r;
			}
			foreach (Component c in all)
				if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) r.Add(c);
			return r;
		}

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		internal static Type FindType(string name)
		{
			Type t;
			if (typeCache.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types; }
				foreach (Type c in types)
					if (c != null && (c.Name == name || c.FullName == name) && typeof(Component).IsAssignableFrom(c)) { t = c; break; }
				if (t != null) break;
			}
			typeCache[name] = t;
			return t;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform)) return go.transform;
			if (type == typeof(RectTransform)) { go.UseRectTransform(); return go.transform; }
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && go.GetComponent(req) == null) AddComponent(go, req);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.AttachTo(go);
			go.components.Add(c);
			if (go.live)
			{
				all.Add(c);
				if (loadingDepth == 0 && go.activeInHierarchy) Awaken(c);
			}
			return c;
		}

		static void Awaken(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			Call(c, "Awake", null, false);
			if (!c.destroyed && c is Behaviour && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable", null, false);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (loadingDepth > 0 || !go.live) return;
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			Propagate(go.transform, now, true);
		}

		static void Propagate(Transform t, bool activate, bool top)
		{
			GameObject go = t.gameObject;
			if (!top && !go.activeSelfState) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed) continue;
				if (activate)
				{
					if (!go.activeInHierarchy) return;
					if (!c.awoken) Awaken(c);
					else if (c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnEnable", null, false);
				}
				else
				{
					if (c.awoken && c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnDisable", null, false);
					if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, x => true);
				}
			}
			foreach (Transform child in t.children.ToArray()) Propagate(child, activate, false);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (loadingDepth > 0 || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken) { if (b.enabled) Awaken(b); return; }
			Call(b, b.enabled ? "OnEnable" : "OnDisable", null, false);
		}

		// Destroy

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t <= 0f) obj.doomed = true;
			toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				bool active = go.activeInHierarchy;
				foreach (Transform t in go.transform.AllInHierarchy())
				{
					bool a = t.gameObject.activeInHierarchy;
					foreach (Component c in t.gameObject.components.ToArray()) Teardown(c, a);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				else roots.Remove(go);
				foreach (Transform t in go.transform.AllInHierarchy()) t.gameObject.destroyed = true;
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
				Teardown(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void Teardown(Component c, bool active)
		{
			if (c.destroyed) return;
			if (active && c.awoken && c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnDisable", null, false);
			if (c.awoken) Call(c, "OnDestroy", null, false);
			c.destroyed = true;
			all.Remove(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb, x => true);
				invokes.RemoveAll(i => i.owner == mb);
			}
		}

		// Instantiate

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone;
			loadingDepth++;
			try
			{
				clone = CloneTree(src, null, map, pairs);
				foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			}
			finally { loadingDepth--; }
			clone.name = src.name + "(Clone)";
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			if (loadingDepth == 0 && clone.live)
				foreach (KeyValuePair<Component, Component> p in pairs)
					if (p.Value.gameObject.activeInHierarchy) Awaken(p.Value);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name);
			RectTransform srcRect = src.transform as RectTransform;
			if (srcRect != null) { go.UseRectTransform(); ((RectTransform)go.transform).CopyLayout(srcRect); }
			map[src] = go;
			map[src.transform] = go.transform;
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfState = src.activeSelfState;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = go.GetComponent(c.GetType());
				if (n == null || pairs.Exists(p => p.Value == n)) n = AddComponent(go, c.GetType());
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map, pairs);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			bool engine = src is Component && !IsProjectType(src.GetType());
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					bool serialized = engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					if (!serialized) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
				}
			}
		}

		static bool IsProjectType(Type t) { return t.Namespace == null || !t.Namespace.StartsWith("UnityEngine"); }

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			// A delegate goes to the clone as the same instance; Unity does not serialize delegate
			// fields, so its clone keeps what its own field initializer gives.
			if (depth > 8 || v is string || v.GetType().IsValueType || v is Delegate) return v;
			Array arr = v as Array;
			if (arr != null)
			{
				Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
				return copy;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) list.Add(CopyValue(e, map, depth + 1));
				return list;
			}
			bool system = type.Namespace != null && type.Namespace.StartsWith("System");
			if (type.IsDefined(typeof(SerializableAttribute), false) && !system && type.IsClass && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(type);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
				return copy;
			}
			// Any other object, such as a dictionary, is shared by reference with the original;
			// Unity does not serialize such values, so its clone keeps what its own field
			// initializers give.
			return v;
		}

		// Messages

		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}

		static MethodInfo Pick(Component c, string name, object arg)
		{
			MethodInfo zero = null, one = null;
			foreach (MethodInfo m in Methods(c.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (zero == null) zero = m; }
				else if (arg == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null : ps[0].ParameterType.IsInstanceOfType(arg))
				{
					if (one == null) one = m;
				}
			}
			if (arg != null) return one ?? zero;
			return zero ?? one;
		}

		/// <summary>Calls a message on one component; an IEnumerator result runs as a coroutine.</summary>
		internal static object Call(Component c, string name, object arg, bool startCoroutine)
		{
			MethodInfo m = Pick(c, name, arg);
			if (m == null) return null;
			object result = Invoke(c, m, arg);
			if (startCoroutine && result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result, name);
			return result;
		}

		internal static object Call(MonoBehaviour c, string name, object arg) { return Call(c, name, arg, false); }

		static object Invoke(Component c, MethodInfo m, object arg)
		{
			try
			{
				return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException ex)
			{
				LogException(ex.InnerException ?? ex);
			}
			catch (ArgumentException ex)
			{
				LogException(ex);
			}
			return null;
		}

		internal static void LogException(Exception ex)
		{
			Exceptions.Add(ex);
			Debug.LogException(ex);
		}

		/// <summary>SendMessage: every component of an active object that has the method gets it.</summary>
		internal static bool Deliver(GameObject go, string name, object arg)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || c is Transform) continue;
				MethodInfo m = Pick(c, name, arg);
				if (m == null) continue;
				any = true;
				object result = Invoke(c, m, arg);
				if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result, name);
			}
			return any;
		}

		/// <summary>Sends a message to every live, active component that has it (engine events).</summary>
		internal static void Broadcast(string name, object arg)
		{
			foreach (Component c in all.ToArray())
				if (!c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled))
					Call(c, name, arg, true);
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine, methodName);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == owner && which(c)) { c.done = true; coroutines.Remove(c); }
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { LogException(ex); Finish(c); return; }
				if (c.done) return;
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object cur = top.Current;
				IEnumerator nested = cur as IEnumerator;
				if (nested != null) { c.stack.Push(nested); continue; }
				c.wait = cur;
				c.waitFrame = Time.frameCount;
				WaitForSeconds ws = cur as WaitForSeconds;
				if (ws != null) c.resumeTime = Time.time + ws.seconds;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
			foreach (Coroutine w in coroutines.ToArray())
				if (w.wait == c && !w.done) { w.wait = null; Step(w); }
		}

		enum Phase { Update, Fixed, EndOfFrame }

		static void RunCoroutines(Phase phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) continue;
				object w = c.wait;
				bool ready;
				if (w is WaitForEndOfFrame) ready = phase == Phase.EndOfFrame;
				else if (w is WaitForFixedUpdate) ready = phase == Phase.Fixed;
				else if (phase != Phase.Update) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= c.resumeTime && Time.frameCount > c.waitFrame;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else ready = Time.frameCount > c.waitFrame;
				if (ready) { c.wait = null; Step(c); }
			}
		}

		// Invoke

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(i => i.owner == owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.time > Time.time) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.rate > 0f) i.time += i.rate; else invokes.Remove(i);
				if (i.owner.gameObject.activeInHierarchy) Call(i.owner, i.method, null, true);
			}
		}

		// The frame

		static partial void BeforeFixedUpdate();
		static partial void AfterFixedUpdate();
		static partial void InputEvents();
		static partial void AfterUpdate();
		static partial void GuiPass();
		static partial void EndOfFrame();

		static bool Doomed(Component c)
		{
			if (c.doomed) return true;
			for (Transform t = c.transform; t != null; t = t.parent) if (t.gameObject.doomed) return true;
			return false;
		}

		static void Run(string message, bool needsStart)
		{
			foreach (Component c in all.ToArray())
			{
				if (c.destroyed || !c.awoken || (needsStart && !c.started) || !c.gameObject.activeInHierarchy || Doomed(c)) continue;
				if (c is Behaviour && !((Behaviour)c).enabled) continue;
				Call(c, message, null, false);
			}
		}

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (Component c in all.ToArray())
				{
					if (c.destroyed || !c.awoken || c.started || !c.gameObject.activeInHierarchy) continue;
					if (c is Behaviour && !((Behaviour)c).enabled) continue;
					c.started = true;
					any = true;
					Call(c, "Start", null, true);
				}
			}
		}

		/// <summary>One frame of the player loop.</summary>
		public static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			RunStarts();
			BeforeFixedUpdate();
			// FixedUpdate, and the WaitForFixedUpdate resume after it, run exactly once per Frame
			// here; Unity runs them zero or more times a frame to keep a fixed time step.
			Run("FixedUpdate", true);
			AfterFixedUpdate();
			RunCoroutines(Phase.Fixed);
			InputEvents();
			RunStarts();
			Run("Update", true);
			RunInvokes();
			RunCoroutines(Phase.Update);
			AfterUpdate();
			RunStarts();
			Run("LateUpdate", true);
			GuiPass();
			// No frame is rendered before this pass; in Unity, WaitForEndOfFrame resumes only
			// after the cameras and GUI have rendered.
			RunCoroutines(Phase.EndOfFrame);
			EndOfFrame();
			foreach (KeyValuePair<Object, float> d in toDestroy.ToArray())
			{
				if (d.Value > Time.time) continue;
				toDestroy.Remove(d);
				if (!d.Key.destroyed) DestroyNow(d.Key);
			}
			if (pendingLoad != null)
			{
				SceneEntry e = pendingLoad;
				AsyncOperation op = pendingOperation;
				pendingLoad = null;
				pendingOperation = null;
				DoLoad(e, pendingAdditive);
				if (op != null) op.Complete();
			}
			Input.EndFrame();
		}

		public static void Frames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Frame(); }

		/// <summary>Runs frames until the condition holds or the limit is reached; returns whether it held.</summary>
		public static bool FramesUntil(Func<bool> condition, int limit)
		{
			for (int i = 0; i < limit; i++)
			{
				if (condition()) return true;
				Frame();
			}
			return condition();
		}

		internal static void Quit()
		{
			if (QuitRequested) return;
			Broadcast("OnApplicationQuit", null);
			QuitRequested = true;
		}

		/// <summary>The user leaves the app (false) or comes back to it (true).</summary>
		public static void Focus(bool focused) { Broadcast("OnApplicationFocus", focused); }
	}
}
