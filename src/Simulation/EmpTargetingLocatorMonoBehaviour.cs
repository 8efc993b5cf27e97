using Svelto.ECS.Legacy;
using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// The warning sphere that an EMP module drops: it counts down from the time it is given each
	/// time it is spawned, then goes off and stuns the machines in its range for its stun time.
	/// </summary>
	internal sealed class EmpTargetingLocatorMonoBehaviour : MonoBehaviour, IEmpLocatorCoutdownComponent, IEmpLocatorObjectComponent, IEmpLocatorOwnerComponent, IEmpLocatorRangeComponent, IEmpLocatorTransformComponent, IEmpStunActivationComponent, IEmpStunDurationComponent
	{
		private Dispatcher<IEmpStunActivationComponent, int> activation;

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
