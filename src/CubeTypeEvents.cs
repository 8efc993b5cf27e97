using System;
using System.Collections;
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Loads a robot into the garage: the robot there is cleared, the cube types the catalog does not
/// know are dropped, and each cube is placed in its cell, a hundred a frame. Interaction is blocked
/// while it loads. Once loaded, the listeners hear the slot of the robot, and the selection
/// listeners hear the centre and size of the robot and which way is up.
/// </summary>
internal sealed class CubeTypeEvents
{
	private bool loading;

	private event Action<uint> machineLoaded;
	private event Action<Vector3, Vector3, Vector3> selectionUpdated;

	[Inject]
	internal CubePlacementService Placement { private get; set; }

	[Inject]
	internal IVoxelGrid Grid { private get; set; }

	public bool IsBlocking()
	{
		return loading;
	}

	public void LoadMachine(MachineModel machine, Action onDone, uint slotId)
	{
		loading = true;
		TaskRunner.Instance.Run(Load(machine, onDone, slotId));
	}

	public void icl(Action<uint> listener) { machineLoaded += listener; }
	public void icm(Action<uint> listener) { machineLoaded -= listener; }
	public void RegisterObserver(Action<uint> listener) { machineLoaded += listener; }

	public void Subscribe(Action<Vector3, Vector3, Vector3> listener) { selectionUpdated += listener; }
	public void UnSubscribe(Action<Vector3, Vector3, Vector3> listener) { selectionUpdated -= listener; }

	private IEnumerator Load(MachineModel machine, Action onDone, uint slotId)
	{
		Placement.DespawnAllCubes();
		Placement.RemoveUnknownCubes(machine);
		for (int i = 0; i < machine.GetCubes().GetCount(); i++)
		{
			CubeOrientationData cube = machine.GetCubes()[i];
			Placement.InstantiateCube((Int3)cube.Position, (CubeTypeID)cube.Key, CubeOrientationData.GetOrientation(cube.Orientation), TargetType.Player, cube.Level, null);
			if (i % 100 == 99)
			{
				yield return null;
			}
		}
		loading = false;
		if (machineLoaded != null)
		{
			machineLoaded(slotId);
		}
		yield return Grid.CalculateBoundsAsync(bounds =>
		{
			if (selectionUpdated != null)
			{
				selectionUpdated(bounds.center, bounds.size, Vector3.up);
			}
		});
		onDone();
	}
}
