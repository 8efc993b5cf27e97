using Svelto.Command;
using UnityEngine;

/// <summary>
/// Quits the game; the session service runs it when the player confirms the quit.
/// </summary>
internal sealed class dmh : ICommand
{
	public void Execute()
	{
		Application.Quit();
	}
}
