using System;
using Mothership;

/// <summary>
/// Hands the ghost cube of build mode to those who registered for it, at once when it is
/// already there.
/// </summary>
internal sealed class GhostCubeService
{
	private GhostCube ghostCube;

	private Action<GhostCube> listeners = delegate
	{
	};

	public void RegisterToGhostCube(Action<GhostCube> listener)
	{
		listeners += listener;
		if (ghostCube != null)
		{
			listener(ghostCube);
		}
	}

	public void SetGhostCube(GhostCube cube)
	{
		ghostCube = cube;
		listeners(cube);
	}
}
