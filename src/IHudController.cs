using System;

/// <summary>
/// The tool mode of the garage's build screen: building, painting or ready. Single modes can be
/// disabled, and the select tool locked, while a tutorial step or a paint fill runs.
/// </summary>
public interface IHudController
{
	void ChangeToolMode(IHudController.ReadinessState mode);
	void EnableToolMode(IHudController.ReadinessState mode);
	void DisableToolMode(IHudController.ReadinessState mode);
	void LockToolMode(IHudController.ToolMode tool);
	void UnlockToolMode(IHudController.ToolMode tool);
	IHudController.ReadinessState GetReadinessState();
	void AddReadinessStateListener(Action<IHudController.ReadinessState> listener);
	void RemoveReadinessStateListener(Action<IHudController.ReadinessState> listener);

	public enum ReadinessState
	{
		Build,
		Paint,
		Ready
	}

	public enum ToolMode
	{
		Select
	}
}
