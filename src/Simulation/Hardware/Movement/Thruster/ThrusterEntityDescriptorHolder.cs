using Svelto.ECS;
using UnityEngine;

namespace Simulation.Hardware.Movement.Thruster
{
	/// <summary>
	/// MonoBehaviour that represents the entity factory implementation for the thrusters.
	/// </summary>
	class ThrusterEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
	{
		/// <summary>
		/// Ignores args; every MonoBehaviour on this GameObject becomes an implementor of the
		/// descriptor.
		/// </summary>
		EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] args)
		{
			return new RobotEntityDescriptor(this.gameObject.GetComponents<MonoBehaviour>());
		}
	}
}
