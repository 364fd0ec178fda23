// Stand-in for the engine (UnityEngine): legacy Animation. Clips carry no curve data and move no
// transforms: each is a timeline with a name, a length and AnimationEvents. Every frame, after
// Update, the playing states advance by Time.deltaTime * speed and wrap by their wrap mode, and
// each AnimationEvent whose time was crossed is sent as a message to the animation's GameObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationEvent
	{
		public AnimationEvent()
		{
			functionName = string.Empty;
			stringParameter = string.Empty;
			messageOptions = SendMessageOptions.RequireReceiver;
		}

		public string functionName { get; set; }
		public float time { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public string stringParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
		public SendMessageOptions messageOptions { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		List<AnimationEvent> eventList = new List<AnimationEvent>();

		public AnimationClip() { frameRate = 60f; }

		/// <summary>Seconds. Settable here because there are no curves to take it from: the host sets it.</summary>
		public float length { get; set; }
		public float frameRate { get; set; }
		public WrapMode wrapMode { get; set; }

		/// <summary>The events, ordered by time.</summary>
		public AnimationEvent[] events
		{
			get { return eventList.ToArray(); }
			set
			{
				eventList = new List<AnimationEvent>();
				if (value != null) foreach (AnimationEvent e in value) AddEvent(e);
			}
		}

		public void AddEvent(AnimationEvent evt)
		{
			int i = eventList.Count;
			while (i > 0 && eventList[i - 1].time > evt.time) i--;
			eventList.Insert(i, evt);
		}

		internal List<AnimationEvent> EventList { get { return eventList; } }

		internal override Object CloneAsset()
		{
			AnimationClip copy = (AnimationClip)base.CloneAsset();
			copy.eventList = new List<AnimationEvent>(eventList);
			return copy;
		}
	}

	public sealed class AnimationState
	{
		readonly Animation owner;
		float timeValue;
		bool enabledState;
		/// <summary>Events at the start time fire too when the state has just been started.</summary>
		internal bool fresh;
		/// <summary>Changes whenever the state is started, stopped, faded out or moved: pending events of the frame then lapse.</summary>
		internal int version;
		internal bool fading, stopWhenFaded;
		internal float fadeTarget, fadeSpeed;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			this.owner = owner;
			this.clip = clip;
			this.name = name;
			speed = 1f;
			wrapMode = clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : owner.wrapMode;
		}

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float length { get { return clip == null ? 0f : clip.length; } }
		public float speed { get; set; }
		public WrapMode wrapMode { get; set; }
		public float weight { get; set; }
		public int layer { get; set; }

		/// <summary>Seconds since the start; for Loop and PingPong it keeps growing past the length.</summary>
		public float time
		{
			get { return timeValue; }
			set { timeValue = value; version++; }
		}
		public float normalizedTime
		{
			get { return length > 0f ? timeValue / length : 0f; }
			set { time = value * length; }
		}

		/// <summary>An enabled state is playing.</summary>
		public bool enabled
		{
			get { return enabledState; }
			set
			{
				if (value == enabledState) return;
				if (value) owner.StartState(this); else owner.StopState(this, false);
			}
		}

		internal void SetEnabled(bool value) { enabledState = value; version++; }
		internal void SetTime(float value) { timeValue = value; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		// Serialized: what Instantiate copies. The states are built from it.
		List<AnimationClip> clips = new List<AnimationClip>();
		List<string> clipNames = new List<string>();
		AnimationClip defaultClip;
		bool playAuto = true;
		WrapMode mode;
		[NonSerialized] List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value != null && StateOf(value) == null) AddClip(value, value.name);
			}
		}
		public bool playAutomatically { get { return playAuto; } set { playAuto = value; } }

		/// <summary>Setting it sets every state's wrap mode too.</summary>
		public WrapMode wrapMode
		{
			get { return mode; }
			set
			{
				mode = value;
				foreach (AnimationState s in States()) s.wrapMode = value;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in States()) if (s.enabled) return true;
				return false;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in States()) if (s.name == name) return s;
				return null;
			}
		}

		public IEnumerator GetEnumerator() { return States().ToArray().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) { Debug.LogError("AddClip: clip is null"); return; }
			int i = clipNames.IndexOf(newName);
			if (i >= 0)
			{
				clips[i] = clip;
				States()[i].clip = clip;
				return;
			}
			clips.Add(clip);
			clipNames.Add(newName);
			States();
		}

		/// <summary>Plays the default clip.</summary>
		public bool Play()
		{
			AnimationState s = defaultClip == null ? null : StateOf(defaultClip);
			if (s == null) { Debug.LogWarning("There is no default animation clip attached to the animation '" + name + "'."); return false; }
			return Play(s.name);
		}

		/// <summary>Stops the other states of its layer; a state already playing goes on without rewinding.</summary>
		public bool Play(string animation)
		{
			AnimationState s = Find(animation);
			if (s == null) return false;
			foreach (AnimationState o in States())
				if (o != s && o.layer == s.layer && o.enabled) StopState(o, true);
			StartState(s);
			s.weight = 1f;
			s.fading = false;
			return true;
		}

		/// <summary>Fades the state in over fadeLength seconds and the others of its layer out, stopping them when faded.</summary>
		public void CrossFade(string animation, float fadeLength)
		{
			if (fadeLength <= 0f) { Play(animation); return; }
			AnimationState s = Find(animation);
			if (s == null) return;
			foreach (AnimationState o in States())
				if (o != s && o.layer == s.layer && o.enabled) Fade(o, 0f, fadeLength, true);
			if (!s.enabled) { StartState(s); s.weight = 0f; }
			Fade(s, 1f, fadeLength, false);
		}
		public void CrossFade(string animation) { CrossFade(animation, 0.3f); }

		/// <summary>Fades the state's weight to 1 over 0.3 seconds, leaving the others playing.</summary>
		public void Blend(string animation)
		{
			AnimationState s = Find(animation);
			if (s == null) return;
			if (!s.enabled) { StartState(s); s.weight = 0f; }
			Fade(s, 1f, 0.3f, false);
		}

		/// <summary>Stops every state and rewinds it.</summary>
		public void Stop()
		{
			foreach (AnimationState s in States()) StopState(s, true);
		}

		// Engine side

		List<AnimationState> States()
		{
			if (states == null) states = new List<AnimationState>();
			for (int i = states.Count; i < clips.Count; i++) states.Add(new AnimationState(this, clips[i], clipNames[i]));
			return states;
		}

		AnimationState StateOf(AnimationClip c)
		{
			foreach (AnimationState s in States()) if (s.clip == c) return s;
			return null;
		}

		AnimationState Find(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + animation + "' or call this function only for existing animations.");
			return s;
		}

		internal void StartState(AnimationState s)
		{
			if (s.enabled) return;
			s.SetEnabled(true);
			s.fresh = true;
		}

		internal void StopState(AnimationState s, bool rewind)
		{
			s.SetEnabled(false);
			s.fading = false;
			s.fresh = false;
			s.weight = 0f;
			if (rewind) s.SetTime(0f);
		}

		static void Fade(AnimationState s, float target, float length, bool stop)
		{
			s.fading = true;
			s.fadeTarget = target;
			s.fadeSpeed = Math.Abs(target - s.weight) / length;
			s.stopWhenFaded = stop;
			if (stop) s.version++;
		}

		void Start()
		{
			if (playAuto && defaultClip != null) Play();
		}

		internal sealed class Due
		{
			public AnimationState state;
			public int version;
			public List<AnimationEvent> events;
		}

		/// <summary>Moves the playing states on by dt and returns the events crossed, per state, in the order they were crossed.</summary>
		internal List<Due> Advance(float dt)
		{
			List<Due> due = new List<Due>();
			foreach (AnimationState s in States().ToArray())
			{
				if (!s.enabled) continue;
				if (s.fading)
				{
					float w = s.weight, step = s.fadeSpeed * dt;
					w = w < s.fadeTarget ? Math.Min(s.fadeTarget, w + step) : Math.Max(s.fadeTarget, w - step);
					s.weight = w;
					if (w == s.fadeTarget)
					{
						s.fading = false;
						if (s.stopWhenFaded) { StopState(s, true); continue; }
					}
				}
				float move = dt * s.speed;
				if (move == 0f) continue;
				List<AnimationEvent> crossed = Step(s, move);
				if (crossed.Count > 0) due.Add(new Due { state = s, version = s.version, events = crossed });
			}
			return due;
		}

		List<AnimationEvent> Step(AnimationState s, float move)
		{
			float L = s.length, from = s.time, to = from + move;
			bool forward = move > 0f, inclusive = s.fresh;
			s.fresh = false;
			WrapMode wrap = s.wrapMode == WrapMode.Default ? WrapMode.Once : s.wrapMode;
			bool cyclic = (wrap == WrapMode.Loop || wrap == WrapMode.PingPong) && L > 1e-6f;
			bool ended = false;
			float lo = forward ? from : to, hi = forward ? to : from;
			if (!cyclic)
			{
				lo = Math.Max(lo, 0f);
				hi = Math.Min(hi, L);
				if (forward ? to >= L : to <= 0f)
				{
					if (wrap == WrapMode.ClampForever) to = forward ? L : 0f;
					else ended = true;
				}
			}
			List<KeyValuePair<float, AnimationEvent>> hits = new List<KeyValuePair<float, AnimationEvent>>();
			if (s.clip != null && lo <= hi)
			{
				int k0 = cyclic ? (int)Math.Floor(lo / L) : 0, k1 = cyclic ? (int)Math.Floor(hi / L) : 0;
				for (int k = k0; k <= k1; k++)
					foreach (AnimationEvent e in s.clip.EventList)
					{
						float at = !cyclic ? e.time : k * L + (wrap == WrapMode.PingPong && k % 2 != 0 ? L - e.time : e.time);
						bool inside = forward
							? (at > lo || (inclusive && at == lo)) && at <= hi
							: at >= lo && (at < hi || (inclusive && at == hi));
						if (inside) hits.Add(new KeyValuePair<float, AnimationEvent>(at, e));
					}
			}
			List<KeyValuePair<float, AnimationEvent>> ordered = new List<KeyValuePair<float, AnimationEvent>>();
			foreach (KeyValuePair<float, AnimationEvent> h in hits)
			{
				int i = ordered.Count;
				while (i > 0 && (forward ? ordered[i - 1].Key > h.Key : ordered[i - 1].Key < h.Key)) i--;
				ordered.Insert(i, h);
			}
			if (ended) StopState(s, true);
			else s.SetTime(to);
			return ordered.ConvertAll(h => h.Value);
		}
	}

	public static partial class EngineHost
	{
		/// <summary>After Update: every live, enabled Animation advances; then the crossed events fire.</summary>
		static partial void AfterUpdate()
		{
			float dt = Time.deltaTime;
			List<KeyValuePair<Animation, List<Animation.Due>>> fired = new List<KeyValuePair<Animation, List<Animation.Due>>>();
			foreach (Component c in all.ToArray())
			{
				Animation a = c as Animation;
				if (a == null || a.destroyed || !a.awoken || !a.enabled || !a.gameObject.activeInHierarchy) continue;
				List<Animation.Due> due = a.Advance(dt);
				if (due.Count > 0) fired.Add(new KeyValuePair<Animation, List<Animation.Due>>(a, due));
			}
			foreach (KeyValuePair<Animation, List<Animation.Due>> f in fired)
				foreach (Animation.Due d in f.Value)
					foreach (AnimationEvent e in d.events)
					{
						// A handler that restarted, stopped, faded out or moved the state ends its events of this frame.
						if (d.state.version != d.version || f.Key.destroyed) break;
						FireAnimationEvent(f.Key, d.state, e);
					}
		}

		/// <summary>Sends functionName to each script of the GameObject that has it, with the parameter its method takes.</summary>
		static void FireAnimationEvent(Animation a, AnimationState s, AnimationEvent e)
		{
			GameObject go = a.gameObject;
			if (go == null || !go.activeInHierarchy) return;
			if (string.IsNullOrEmpty(e.functionName))
			{
				Debug.LogError("'" + go.name + "' AnimationEvent has no function name specified!");
				return;
			}
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo zero = null, one = null;
				object arg = null;
				foreach (MethodInfo m in Methods(c.GetType(), e.functionName))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) { if (zero == null) zero = m; continue; }
					if (one != null) continue;
					Type t = ps[0].ParameterType;
					if (t == typeof(float)) { one = m; arg = e.floatParameter; }
					else if (t == typeof(int)) { one = m; arg = e.intParameter; }
					else if (t == typeof(string)) { one = m; arg = e.stringParameter; }
					else if (t == typeof(AnimationEvent)) { one = m; arg = e; }
					else if (t.IsEnum) { one = m; arg = Enum.ToObject(t, e.intParameter); }
					else if (typeof(Object).IsAssignableFrom(t) && (e.objectReferenceParameter == null || t.IsInstanceOfType(e.objectReferenceParameter)))
					{
						one = m;
						arg = e.objectReferenceParameter ? e.objectReferenceParameter : null;
					}
				}
				MethodInfo pick = one ?? zero;
				if (pick == null) continue;
				any = true;
				object result = Invoke(c, pick, pick == one ? arg : null);
				if (result is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)result, e.functionName);
			}
			if (!any && e.messageOptions == SendMessageOptions.RequireReceiver)
				Debug.LogError("'" + go.name + "' AnimationEvent '" + e.functionName + "' on animation '" + s.name + "' has no receiver! Are you missing a component?");
		}
	}
}
