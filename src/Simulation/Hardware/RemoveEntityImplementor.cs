using System;
using Svelto.ECS;
using UnityEngine;

namespace Simulation.Hardware
{
	/// <summary>
	/// Holds the action that removes a machine's entity, which the entity factory sets when it
	/// builds the entity.
	/// </summary>
	internal sealed class RemoveEntityImplementor : MonoBehaviour, IRemoveEntityComponent
	{
		public Action removeEntity { get; set; }
	}
}
