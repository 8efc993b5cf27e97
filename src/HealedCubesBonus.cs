/*
 * Holds one dictionary, keyed by int and then uint, exposed only through the component interface,
 * so every caller reads and changes the same instance.
 */
using Simulation.SinglePlayer;
using System.Collections.Generic;

sealed class HealedCubesBonus : IHealedCubesBonusComponent
{
	Dictionary<int, Dictionary<uint, uint>> IHealedCubesBonusComponent.cachedDestroyedCubes
	{
		get
		{
			return this._cachedDestroyedCubes;
		}
	}

	readonly Dictionary<int, Dictionary<uint, uint>> _cachedDestroyedCubes = new Dictionary<int, Dictionary<uint, uint>>();
}
