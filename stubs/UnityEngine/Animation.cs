// The engine's stand-in: Animation, Animator and the particle and trail renderers keep the values set on them and play in time, drawing nothing.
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

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; } = true;
	}

	public sealed class AnimationState
	{
		internal float startTime;
		internal bool playing;

		internal AnimationState(AnimationClip clip) { this.clip = clip; name = clip.name; }

		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public bool enabled { get { return playing; } set { playing = value; } }
		public float speed { get; set; } = 1f;
		public float weight { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }
		public float time { get { return playing ? (Time.time - startTime) * speed : 0f; } set { startTime = Time.time - value / (speed == 0f ? 1f : speed); } }
		public float normalizedTime { get { return length > 0f ? time / length : 1f; } set { time = value * length; } }
		internal bool Running { get { return playing && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || time < length); } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> _states = new List<AnimationState>();
		AnimationClip _clip;

		public AnimationClip clip { get { return _clip; } set { _clip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); } }
		public WrapMode wrapMode { get; set; }
		public bool playAutomatically { get; set; } = true;
		public bool isPlaying { get { return _states.Exists(s => s.Running); } }

		public AnimationState this[string name] { get { return _states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return _states.ToArray().GetEnumerator(); }
		public int GetClipCount() { return _states.Count; }

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			_states.Add(new AnimationState(clip) { name = newName, wrapMode = clip.wrapMode == WrapMode.Default ? wrapMode : clip.wrapMode });
		}
		public void RemoveClip(string clipName) { _states.RemoveAll(s => s.name == clipName); }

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
		public bool Play(PlayMode mode) { return Play(); }
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public bool IsPlaying(string name) { AnimationState state = this[name]; return state != null && state.Running; }
		public void Stop() { foreach (AnimationState s in _states) s.playing = false; }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.playing = false; }
		public void Rewind() { foreach (AnimationState s in _states) s.time = 0f; }
		public void Sample() { }
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<int, object> _parameters = new Dictionary<int, object>();

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }

		public static int StringToHash(string name) { return Shader.PropertyToID(name); }

		T Get<T>(int id) { return _parameters.TryGetValue(id, out object v) && v is T t ? t : default(T); }
		public void SetBool(string name, bool value) { _parameters[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { _parameters[id] = value; }
		public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
		public bool GetBool(int id) { return Get<bool>(id); }
		public void SetFloat(string name, float value) { _parameters[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { _parameters[id] = value; }
		public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
		public float GetFloat(int id) { return Get<float>(id); }
		public void SetInteger(string name, int value) { _parameters[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { _parameters[id] = value; }
		public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
		public void SetTrigger(string name) { _parameters[StringToHash(name)] = true; }
		public void SetTrigger(int id) { _parameters[id] = true; }
		public void ResetTrigger(string name) { _parameters[StringToHash(name)] = false; }
		public void ResetTrigger(int id) { _parameters[id] = false; }
		public void Play(string stateName) { }
		public void Play(int stateNameHash) { }
		public void Rebind() { _parameters.Clear(); }
	}
}
