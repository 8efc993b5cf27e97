/*
 * Keeps the set of active cube types and raises CubeTypeChanged on every SetCubeTypeActive call,
 * even when the set already matched the requested state.
 */
using System;
using System.Collections.Generic;
using Svelto.IoC;
using Simulation;

internal sealed class CubeTypeRegistry
{
	[Inject]
	internal CubeCatalog CubeTypeSource
	{
		private get
		{
			return this.cubeTypeSource;
		}
		set
		{
			this.cubeTypeSource = value;
		}
	}

	public bool IsCubeTypeActive(CubeTypeID cubeType)
	{
		return this.activeCubeTypes.Contains(cubeType);
	}

	public void SetCubeTypeActive(CubeTypeID cubeType, bool active)
	{
		if (active)
		{
			// HashSet Add and Remove ignore duplicates and missing entries, so repeated calls
			// leave the set unchanged.
			this.activeCubeTypes.Add(cubeType);
		}
		else
		{
			this.activeCubeTypes.Remove(cubeType);
		}
		this.CubeTypeChanged(cubeType, active);
	}

	private CubeCatalog cubeTypeSource;

	public Action<CubeTypeID, bool> CubeTypeChanged;

	private HashSet<CubeTypeID> activeCubeTypes = new HashSet<CubeTypeID>();
}
