// Stand-in for UnityEngine's legacy Animation and the Animator (no Unity here): they hold which clip or state plays and advance its time; nothing is posed.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		/// Length in seconds.
		public float length = 1f;
		public WrapMode wrapMode = WrapMode.Default;
		/// Methods sent to the playing object when the clip's time passes theirs.
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	// Unity calls this AnimationState; renamed because src files importing both UnityEngine and Spine mean Spine's AnimationState.
	public class AnimationClipState
	{
		public AnimationClip clip;
		public string name;
		public float time;
		public float speed = 1f;
		/// True while playing.
		public bool enabled;
		public WrapMode wrapMode;

		public float length { get { return clip.length; } }

		internal AnimationClipState Copy() { return (AnimationClipState)MemberwiseClone(); }
	}

	public class Animation : Behaviour
	{
		/// The default clip, played by Play() and when playAutomatically.
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;
		List<AnimationClipState> states = new List<AnimationClipState>();
		bool started;

		public AnimationClipState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationClipState s = this[newName];
			if (s == null) states.Add(s = new AnimationClipState { name = newName });
			s.clip = clip;
			s.wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrapMode;
			if (this.clip == null) this.clip = clip;
		}

		public bool IsPlaying(string name)
		{
			AnimationClipState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play()
		{
			return clip != null && Play(StateOf(clip).name);
		}

		/// Stops the other clips; a clip already playing goes on from where it is.
		public bool Play(string name)
		{
			AnimationClipState s = this[name];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			started = true;
			foreach (AnimationClipState o in states)
				if (o != s) Reset(o);
			s.enabled = true;
			return true;
		}

		public void Stop() { states.ForEach(Reset); }

		static void Reset(AnimationClipState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		AnimationClipState StateOf(AnimationClip c)
		{
			AnimationClipState s = states.Find(o => o.clip == c);
			if (s == null)
			{
				AddClip(c, c.name);
				s = this[c.name];
			}
			return s;
		}

		protected internal override Component CloneComponent()
		{
			Animation a = (Animation)base.CloneComponent();
			a.states = states.ConvertAll(s => s.Copy());
			return a;
		}

		internal override void EngineUpdate(float dt)
		{
			if (!started && playAutomatically) Play();
			started = true;
			foreach (AnimationClipState s in states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.time < s.length && s.time >= 0f) continue;
				if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong)
				{
					if (s.length > 0f) s.time = Mathf.Repeat(s.time, s.length);
				}
				else if (s.wrapMode == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0f, s.length);
				else Reset(s);
			}
		}
	}

	public class RuntimeAnimatorController : Object
	{
		/// One state per clip, named after it; the first is the default state.
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public struct AnimatorStateInfo
	{
		string name;
		public float normalizedTime { get; private set; }
		public float length { get; private set; }

		internal AnimatorStateInfo(string name, float normalizedTime, float length)
		{
			this.name = name;
			this.normalizedTime = normalizedTime;
			this.length = length;
		}

		public bool IsName(string name) { return name == this.name || name == "Base Layer." + this.name; }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		string state;
		float stateTime;

		// The state played last, else the controller's first.
		string current
		{
			get
			{
				if (state != null) return state;
				RuntimeAnimatorController c = runtimeAnimatorController;
				return c != null && c.animationClips.Length > 0 && c.animationClips[0] != null ? c.animationClips[0].name : null;
			}
		}

		AnimationClip Clip(string name)
		{
			if (runtimeAnimatorController != null)
				foreach (AnimationClip c in runtimeAnimatorController.animationClips)
					if (c != null && c.name == name) return c;
			return null;
		}

		float StateLength(string name)
		{
			AnimationClip c = Clip(name);
			return c != null ? c.length : 1f;
		}

		/// Switches to stateName; a state already playing goes on unless a normalizedTime is given.
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (float.IsNegativeInfinity(normalizedTime))
			{
				if (stateName == current) return;
				normalizedTime = 0f;
			}
			state = stateName;
			stateTime = normalizedTime * StateLength(stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			string s = current;
			float length = StateLength(s);
			return new AnimatorStateInfo(s, length > 0f ? stateTime / length : 0f, length);
		}

		// The state loops; each pass sends the clip's events whose time this frame passed.
		internal override void EngineUpdate(float dt)
		{
			float before = stateTime;
			stateTime += dt * speed;
			AnimationClip clip = Clip(current);
			if (clip == null || clip.length <= 0f) return;
			foreach (AnimationEvent e in clip.events)
				for (float t = e.time + Mathf.Floor(before / clip.length) * clip.length; t <= stateTime; t += clip.length)
					if (t > before) SendMessage(e.functionName);
		}
	}
}
