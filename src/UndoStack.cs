using System.Collections.Generic;

internal sealed class UndoStack
{
	private List<IClanScreenController> actions = new List<IClanScreenController>();

	public void PushAction(IClanScreenController action)
	{
		actions.Add(action);
	}

	public void RemoveAction(IClanScreenController action)
	{
		actions.Remove(action);
	}

	/// <summary>
	/// Runs the newest action's method but leaves the action on the stack. Only RemoveAction takes
	/// it off, so calling this again repeats the same action.
	/// </summary>
	public bool UndoLast()
	{
		if (actions.Count != 0)
		{
			IClanScreenController action = actions[actions.Count - 1];
			action.Close();
			return true;
		}
		return false;
	}
}
