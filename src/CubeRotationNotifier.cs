using System;
using System.Collections.Generic;

/// <summary>
/// The history of the build: each change to the robot schedules the action that undoes it, the
/// latest last. Refreshing the robot after cubes are taken out wholesale forgets the history,
/// since its actions would act on cubes that are gone. The undo axis runs the latest action and
/// forgets it.
/// </summary>
internal sealed class CubeRotationNotifier : ComponentBase3
{
	private readonly List<Action> undoActions = new List<Action>();

	public void Schedule(Action undo)
	{
		undoActions.Add(undo);
	}

	public void HandleEditingInput(AxisValueBuffer input)
	{
		if (input[EditingInputAxis.UNDO_LAST_ACTION] == 1f && undoActions.Count > 0)
		{
			Action undo = undoActions[undoActions.Count - 1];
			undoActions.RemoveAt(undoActions.Count - 1);
			undo();
		}
	}

	public void Refresh()
	{
		undoActions.Clear();
	}
}
