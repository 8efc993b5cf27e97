using UnityEngine;

namespace Simulation.BattleArena.CapturePoint
{
	/// <summary>
	/// Sits on the capture point prefab and hands the entity the parts set up in the prefab: its
	/// looping audio, capture particles, team and enemy colours and the sphere and plate renderers.
	/// </summary>
	internal sealed class CapturePointMonoBehaviour : MonoBehaviour, TrackingComponent, IParticleHolder, WeaponComponent2, SoundComponent, BodyComponent, MotorComponent
	{
		public string loopAudio;
		public string loopParameter;
		public ParticleSystem segmentParticles;
		public ParticleSystem[] captureParticles;
		public Color team;
		public Color enemy;
		public Renderer sphere;
		public Renderer plateFx;

		public string loopAudioEvent
		{
			get { return loopAudio; }
		}

		public string loopAudioParameter
		{
			get { return loopParameter; }
		}

		public ParticleSystem segmentParticleSystem
		{
			get { return segmentParticles; }
		}

		public ParticleSystem[] captureParticleSystem
		{
			get { return captureParticles; }
		}

		public Color teamColor
		{
			get { return team; }
		}

		public Color enemyColor
		{
			get { return enemy; }
		}

		public Renderer sphereRenderer
		{
			get { return sphere; }
		}

		public Renderer plateFxRenderer
		{
			get { return plateFx; }
		}
	}
}
