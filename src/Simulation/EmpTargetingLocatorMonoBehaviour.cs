using Svelto.ECS.Legacy;
using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// The warning sphere that an EMP module drops: it counts down from the time it is given each
	/// time it is spawned, then goes off and stuns the machines in its range for its stun time. It
	/// carries its effects, the team's and the enemies': its beam, the stunned and recovering
	/// machines', its crack in the ground and its floor's glow.
	/// </summary>
	internal sealed class EmpTargetingLocatorMonoBehaviour : MonoBehaviour, IEmpLocatorCoutdownComponent, IEmpLocatorObjectComponent, IEmpLocatorOwnerComponent, IEmpLocatorRangeComponent, IEmpLocatorTransformComponent, IEmpStunActivationComponent, IEmpStunDurationComponent, IEmpLocatorEffectsComponent
	{
		public GameObject beamAlly, beamEnemy, stunAlly, stunEnemy, recoverAlly, recoverEnemy, crackAlly, crackEnemy, glowAlly, glowEnemy;

		private Dispatcher<IEmpStunActivationComponent, int> activation;
		private Dispatcher<IEmpLocatorEffectsComponent, GlowFloorEffectData> glow;

		public float countdown { get; private set; }

		public float countdownTimer { get; set; }

		public GameObject empLocatorObject
		{
			get { return gameObject; }
		}

		public int ownerId { get; private set; }

		public int ownerMachineId { get; private set; }

		public bool isOnMyTeam { get; private set; }

		public float range { get; private set; }

		public Transform empLocatorTransform
		{
			get { return transform; }
		}

		public float stunDuration { get; private set; }

		public Dispatcher<IEmpStunActivationComponent, int> activateEmpStun
		{
			get
			{
				if (activation == null)
				{
					activation = new Dispatcher<IEmpStunActivationComponent, int>(this);
				}
				return activation;
			}
		}

		public GameObject stunMainEffectAllyPrefab { get { return beamAlly; } }
		public GameObject stunMainEffectEnemyPrefab { get { return beamEnemy; } }
		public GameObject machineStunEffectAllyPrefab { get { return stunAlly; } }
		public GameObject machineStunEffectEnemyPrefab { get { return stunEnemy; } }
		public GameObject machineRecoverEffectAllyPrefab { get { return recoverAlly; } }
		public GameObject machineRecoverEffectEnemyPrefab { get { return recoverEnemy; } }
		public GameObject crackDecalAllyPrefab { get { return crackAlly; } }
		public GameObject crackDecalEnemyPrefab { get { return crackEnemy; } }
		public GameObject glowFloorEffectAllyPrefab { get { return glowAlly; } }
		public GameObject glowFloorEffectEnemyPrefab { get { return glowEnemy; } }
		public Dispatcher<IEmpLocatorEffectsComponent, GlowFloorEffectData> playGlowFloorEffect { get { return glow ?? (glow = new Dispatcher<IEmpLocatorEffectsComponent, GlowFloorEffectData>(this)); } }

		public void SetOwner(int owner, int machineId, bool onMyTeam)
		{
			ownerId = owner;
			ownerMachineId = machineId;
			isOnMyTeam = onMyTeam;
		}

		public void SetTimeVariables(float countdownTime, float stunTime)
		{
			countdown = countdownTime;
			countdownTimer = countdownTime;
			stunDuration = stunTime;
		}

		public void SetRange(float radius)
		{
			range = radius;
		}

		private void OnEnable()
		{
			countdownTimer = countdown;
		}
	}
}
