using Svelto.ECS.Legacy;
using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// The stun of a machine: whether it is stunned, for how long yet, by which EMP locator, and
	/// the event that the stun engines dispatch when it changes.
	/// </summary>
	internal sealed class MachineStunMonoBehaviour : MonoBehaviour, IMachineStunComponent
	{
		private Dispatcher<IMachineStunComponent, int> machineStunnedDispatcher;
		private Dispatcher<IMachineStunComponent, int> remoteMachineStunnedDispatcher;

		public bool stunned { get; set; }

		public float stunTimer { get; set; }

		public int stunningEmpLocator { get; set; }

		public Dispatcher<IMachineStunComponent, int> machineStunned
		{
			get
			{
				if (machineStunnedDispatcher == null)
				{
					machineStunnedDispatcher = new Dispatcher<IMachineStunComponent, int>(this);
				}
				return machineStunnedDispatcher;
			}
		}

		public Dispatcher<IMachineStunComponent, int> remoteMachineStunned
		{
			get
			{
				if (remoteMachineStunnedDispatcher == null)
				{
					remoteMachineStunnedDispatcher = new Dispatcher<IMachineStunComponent, int>(this);
				}
				return remoteMachineStunnedDispatcher;
			}
		}
	}
}
