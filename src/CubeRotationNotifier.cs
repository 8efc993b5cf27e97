using System;
using System.Collections.Generic;

/// <summary>
/// The history of the build: each change to the robot schedules the action that undoes it, the
/// latest last. Refreshing the robot after cubes are taken out wholesale forgets the history,
/// since its actions would act on cubes that are gone.
/// </summary>
internal sealed class CubeRotationNotifier
{
	private readonly List<Action> undoActions = new List<Action>();

	public void Schedule(Action undo)
	{
		undoActions.Add(undo);
	}

	public void aaft(Action undo) { Schedule(undo); }

	public void Refresh()
	{
		undoActions.Clear();
	}
}
