// The engine's stand-in: ParticleSystem and the trail, particle and projector renderers keep their values and play in time, drawing nothing.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Keeps particle state only as times. Play records a start time, and time, isPlaying and
	/// particleCount are computed from Time.time, so no particle is ever simulated.
	/// </summary>
	public sealed class ParticleSystem : Component
	{
		float _playStart = -1f;
		bool _paused;
		internal float duration = 5f;
		internal bool loop = true;
		public Color startColor { get; set; } = Color.white;
		public float startSpeed { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public float startRotation { get; set; }
		internal float simulationSpeed = 1f;
		internal int maxParticles = 1000;
		internal bool emissionEnabled = true;
		internal float rateOverTime = 10f;
		int _emitted;

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public bool isPlaying { get { return _playStart >= 0f && !_paused && (loop || time < duration + startLifetime); } }
		public bool isPaused { get { return _paused; } }
		public bool isStopped { get { return !isPlaying && !_paused; } }
		public float time { get { return _playStart < 0f ? 0f : (Time.time - _playStart) * simulationSpeed; } set { _playStart = Time.time - value / simulationSpeed; } }
		public int particleCount { get { return isPlaying ? Math.Min(maxParticles, _emitted + (int)(rateOverTime * Math.Min(time, startLifetime))) : _emitted; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			if (_playStart < 0f || !_paused)
				_playStart = Time.time;
			_paused = false;
			if (withChildren)
				foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
					if (child != this)
						child.Play(false);
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			_playStart = -1f;
			_paused = false;
			if (withChildren)
				foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
					if (child != this)
						child.Stop(false);
		}
		/// <summary>
		/// This pauses only this system, whereas Unity's parameterless Pause also pauses child
		/// systems.
		/// </summary>
		public void Pause() { _paused = _playStart >= 0f; }
		public void Clear() { Clear(true); }
		/// <summary>
		/// withChildren is ignored and only this system's count resets, whereas Unity also clears
		/// child systems when it is true.
		/// </summary>
		public void Clear(bool withChildren) { _emitted = 0; }
		public void Emit(int count) { _emitted = Math.Min(maxParticles, _emitted + count); }
		public void Simulate(float t) { time = t; }
		public bool IsAlive() { return isPlaying || _emitted > 0; }
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
				if (system.IsAlive())
					return true;
			return false;
		}
		/// <summary>
		/// This always returns 0 and leaves the array untouched, whereas Unity copies the live
		/// particles into it.
		/// </summary>
		public int GetParticles(Particle[] particles) { return 0; }

		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public Color32 startColor { get; set; }
		}

		public struct MainModule
		{
			readonly ParticleSystem _system;
			internal MainModule(ParticleSystem system) { _system = system; }
			public float duration { get { return _system.duration; } set { _system.duration = value; } }
			public bool loop { get { return _system.loop; } set { _system.loop = value; } }
			public MinMaxGradient startColor { get { return _system.startColor; } set { _system.startColor = value.color; } }
			public MinMaxCurve startSpeed { get { return _system.startSpeed; } set { _system.startSpeed = value.constant; } }
			public MinMaxCurve startLifetime { get { return _system.startLifetime; } set { _system.startLifetime = value.constant; } }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem _system;
			internal EmissionModule(ParticleSystem system) { _system = system; }
			public bool enabled { get { return _system.emissionEnabled; } set { _system.emissionEnabled = value; } }
		}

		public struct MinMaxCurve
		{
			public MinMaxCurve(float constant) { this.constant = constant; }
			public float constant { get; set; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct MinMaxGradient
		{
			public MinMaxGradient(Color color) { this.color = color; }
			public Color color { get; set; }
			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}
	}

	public sealed class ParticleSystemRenderer : Renderer
	{
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public void Clear() { }
	}

	public sealed class Projector : Behaviour
	{
		public Material material { get; set; }
		public float nearClipPlane { get; set; } = 0.1f;
		public float farClipPlane { get; set; } = 100f;
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
	}
}
