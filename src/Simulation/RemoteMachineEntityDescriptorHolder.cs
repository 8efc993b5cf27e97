using System.Collections.Generic;
using Svelto.ECS;
using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// Marks the root of a remote player's machine: its entity is built from the MonoBehaviours of
	/// the root and the extra implementors given.
	/// </summary>
	internal sealed class RemoteMachineEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
	{
		public EntityDescriptor BuildDescriptorType(object[] extraImplentors)
		{
			List<object> implementors = new List<object>(GetComponents<MonoBehaviour>());
			if (extraImplentors != null)
			{
				implementors.AddRange(extraImplentors);
			}
			return new EnergyNodeDescriptor(implementors.ToArray());
		}
	}
}
