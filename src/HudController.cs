using System;
using System.Collections.Generic;

/// <summary>
/// The tool mode of build mode: building or painting, the cube tool that build mode opens with.
/// A mode that is disabled is not changed to, and nothing changes while the select tool is locked;
/// the listeners hear each change.
/// </summary>
internal sealed class HudController : IHudController
{
	private IHudController.ReadinessState state = IHudController.ReadinessState.Build;
	private readonly HashSet<IHudController.ReadinessState> disabled = new HashSet<IHudController.ReadinessState>();
	private int locks;
	private Action<IHudController.ReadinessState> listeners = delegate { };

	public void ChangeToolMode(IHudController.ReadinessState mode)
	{
		if (locks > 0 || disabled.Contains(mode) || mode == state)
		{
			return;
		}
		state = mode;
		listeners(mode);
	}

	public void EnableToolMode(IHudController.ReadinessState mode)
	{
		disabled.Remove(mode);
	}

	public void DisableToolMode(IHudController.ReadinessState mode)
	{
		disabled.Add(mode);
	}

	public void LockToolMode(IHudController.ToolMode tool)
	{
		locks++;
	}

	public void UnlockToolMode(IHudController.ToolMode tool)
	{
		if (locks > 0)
		{
			locks--;
		}
	}

	public IHudController.ReadinessState GetReadinessState()
	{
		return state;
	}

	public void AddReadinessStateListener(Action<IHudController.ReadinessState> listener)
	{
		listeners += listener;
	}

	public void RemoveReadinessStateListener(Action<IHudController.ReadinessState> listener)
	{
		listeners -= listener;
	}
}
