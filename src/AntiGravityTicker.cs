/*
 * Keeps the anti-gravity cubes of one machine in step. Register collects the cubes and hooks this
 * object into the ticker and the stun observer. Tick drops destroyed cubes and, when the number of
 * active cubes changes, pushes that count to each active cube. Stun and rectifier events write one
 * shared enabled flag, so whichever event came last decides, and each change is reapplied to every
 * cube still alive.
 */
using System.Collections.Generic;
using Svelto.ES.Legacy;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class AntiGravityTicker : ITickable, IAlignmentRectifierListener, IComponent
{
	private List<CubeAntiGravity> antiGravityCubes = new List<CubeAntiGravity>();

	private int activeCubeCount;

	private bool functionalsEnabled = true;

	public void AlignmentRectifierStarted()
	{
		functionalsEnabled = false;
		UpdateFunctionals();
	}

	public void AlignmentRectifierEnded()
	{
		functionalsEnabled = true;
		UpdateFunctionals();
	}

	public void Register(GameObject machine, ITicker ticker, MachineStunnedObserver stunnedObserver)
	{
		CubeAntiGravity[] componentsInChildren = machine.GetComponentsInChildren<CubeAntiGravity>();
		// With no anti-gravity cubes the ticker and stun callback are never hooked, so Tick never
		// runs for this machine.
		if (componentsInChildren.Length != 0)
		{
			antiGravityCubes.AddRange(componentsInChildren);
			ticker.Add(this);
			stunnedObserver.AddAction(OnMachineStunned);
		}
	}

	private void OnMachineStunned(ref MachineStunnedData data)
	{
		functionalsEnabled = !data.isStunned;
		UpdateFunctionals();
	}

	public void Tick(float deltaTime)
	{
		// Unity's overloaded == makes destroyed components compare equal to null, so IsDestroyed
		// removes them here.
		antiGravityCubes.RemoveAll(IsDestroyed);
		int activeCount = 0;
		for (int i = 0; i < antiGravityCubes.Count; i++)
		{
			CubeAntiGravity cubeAntiGravity = antiGravityCubes[i];
			if (cubeAntiGravity.gameObject.activeSelf)
			{
				activeCount++;
			}
		}
		// Example: with four cubes active, deactivating one gives a count of 3, which is stored
		// and written to each of the three active cubes.
		if (activeCubeCount != activeCount)
		{
			SetHeliumCubeCount(activeCount);
			UpdateFunctionals();
		}
	}

	private void SetHeliumCubeCount(int count)
	{
		activeCubeCount = count;
		for (int i = 0; i < antiGravityCubes.Count; i++)
		{
			CubeAntiGravity cubeAntiGravity = antiGravityCubes[i];
			if (cubeAntiGravity.gameObject.activeSelf)
			{
				cubeAntiGravity.numberHeliumCubes = count;
			}
		}
	}

	private void UpdateFunctionals()
	{
		for (int i = 0; i < antiGravityCubes.Count; i++)
		{
			CubeAntiGravity cubeAntiGravity = antiGravityCubes[i];
			// Catches cubes destroyed since the last Tick pruned the list.
			if (null != cubeAntiGravity)
			{
				cubeAntiGravity.SetFunctionalsEnabled(functionalsEnabled);
			}
		}
	}

	private static bool IsDestroyed(CubeAntiGravity cube)
	{
		return cube == null;
	}
}
