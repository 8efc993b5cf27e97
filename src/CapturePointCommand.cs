/*
 * Handles one capture-point event. When the injected PlayerCubeSlotData reports a capture, it
 * moves the capture-point target to the captured point and updates that point's minimap marker. It
 * then dispatches the data onward for every event kind. Inject must run before Execute.
 */
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class CapturePointCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	private TargetLockTracker pointService;

	private IMinimapView captureService;

	private ChangeNotifier dispatchService;

	private PlayerCubeSlotData data;

	[Inject]
	internal TargetLockTracker PointService
	{
		private get
		{
			return pointService;
		}
		set
		{
			pointService = value;
		}
	}

	[Inject]
	internal IMinimapView CaptureService
	{
		private get
		{
			return captureService;
		}
		set
		{
			captureService = value;
		}
	}

	[Inject]
	internal ChangeNotifier DispatchService
	{
		private get
		{
			return dispatchService;
		}
		set
		{
			dispatchService = value;
		}
	}

	public IDispatchableCommand Inject(object dependency)
	{
		// The as cast yields null for any other type, so Execute needs a PlayerCubeSlotData to
		// have been injected here.
		data = dependency as PlayerCubeSlotData;
		return this;
	}

	public void Execute()
	{
		if (data.slotKind == CapturePointEventType.Captured)
		{
			int pointIndex = data.row;
			// The level field identifies the capturing group. Whether that group is local becomes
			// the first argument to SetMarkerVisible, and row picks the point index.
			bool isLocal = PointService.IsLocalGroup(data.level);
			PointService.MoveTarget(TargetType.CapturePoint, pointIndex, data.level);
			CaptureService.SetMarkerVisible(isLocal, pointIndex);
		}
		// Reached for every event kind, not only captures, and the data is passed by ref.
		DispatchService.Dispatch(ref data);
	}
}
