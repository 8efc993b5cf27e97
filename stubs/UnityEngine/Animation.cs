// The engine's stand-in: Animation and Animator keep the values set on them and play in time, drawing nothing; a curve, which only an asset could fill, evaluates to zero as an empty curve does; AudioSource plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
		Clamp = 1
	}

	[Serializable]
	public sealed class AnimationCurve
	{
		public float Evaluate(float time) { return 0f; }
	}

	public sealed class AnimationClip : Object
	{
		/// <summary>
		/// Settable here; Unity's is read-only and comes from the clip itself.
		/// </summary>
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; } = true;
	}

	public sealed class AnimationState
	{
		internal float startTime;
		internal bool playing;

		internal AnimationState(AnimationClip clip) { this.clip = clip; name = clip.name; wrapMode = clip.wrapMode; }

		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public bool enabled { get { return playing; } set { playing = value; } }
		public float speed { get; set; } = 1f;
		public float weight { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }
		public float time { get { return playing ? (Time.time - startTime) * speed : 0f; } set { startTime = Time.time - value / (speed == 0f ? 1f : speed); } }
		internal bool Running(WrapMode fallback)
		{
			WrapMode mode = wrapMode == WrapMode.Default ? fallback : wrapMode;
			return playing && (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || time < length);
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> _states = new List<AnimationState>();
		AnimationClip _clip;

		public AnimationClip clip { get { return _clip; } set { _clip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); } }
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get { return _states.Exists(s => s.Running(wrapMode)); } }

		public AnimationState this[string name] { get { return _states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return _states.ToArray().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			_states.RemoveAll(s => s.name == newName);
			_states.Add(new AnimationState(clip) { name = newName });
		}

		public bool Play() { return _clip != null && Play(_clip.name); }
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			foreach (AnimationState other in _states)
				other.playing = false;
			state.playing = true;
			state.time = 0f;
			return true;
		}
		public bool IsPlaying(string name) { AnimationState state = this[name]; return state != null && state.Running(wrapMode); }
		public void Stop() { foreach (AnimationState s in _states) s.playing = false; }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.playing = false; }
	}

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<int, object> _parameters = new Dictionary<int, object>();

		public float speed { get; set; } = 1f;
		/// <summary>
		/// Private here, unlike Unity's public static Animator.StringToHash.
		/// </summary>
		static int StringToHash(string name) { return Shader.PropertyToID(name); }

		T Get<T>(int id) { return _parameters.TryGetValue(id, out object v) && v is T t ? t : default(T); }
		public void SetBool(string name, bool value) { _parameters[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { _parameters[id] = value; }
		public void SetFloat(string name, float value) { _parameters[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { _parameters[id] = value; }
		public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
		public float GetFloat(int id) { return Get<float>(id); }
		/// <summary>
		/// The trigger stays true, since nothing here consumes it, where Unity's Animator resets it
		/// once a transition uses it.
		/// </summary>
		public void SetTrigger(string name) { _parameters[StringToHash(name)] = true; }
		public void SetTrigger(int id) { _parameters[id] = true; }
		/// <summary>
		/// These do nothing here, where Unity's Animator switches to the named state.
		/// </summary>
		public void Play(string stateName) { }
		public void Play(int stateNameHash) { }
		public void Play(string stateName, int layer, float normalizedTime) { }
	}

	public sealed class AudioSource : Behaviour
	{
		public bool isPlaying { get { return false; } }
	}
}
