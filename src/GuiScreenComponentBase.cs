using System;
using PlayMaker;
using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Base of the tutorials' screen components. A tutorial screen runs state machines; once the
/// screen is shown, their nodes reach the commands and data requests that the tutorial
/// registers, and the state machines begin. The subclasses answer either of the names each hook
/// has.
/// </summary>
internal abstract class GuiScreenComponentBase : INodeCommandSource, IPlayMakerRegistry
{
	private readonly GuiScreenContext context;

	protected GuiScreenComponentBase(GuiScreenContext context)
	{
		this.context = context;
	}

	[Inject]
	internal GuiScreenService GuiScreenController { get; set; }

	[Inject]
	internal ICommandFactory CommandBuilder { get; set; }

	[Inject]
	internal LoadingScreenController LoadingScreenManager { get; set; }

	public abstract bool IsSynced();

	/// <summary>
	/// Takes the tutorial screen, hands its state machines this tutorial's commands and data
	/// requests, and begins them.
	/// </summary>
	public void ShowScreen(TutorialScreenBase screen)
	{
		SetScreen(screen);
		PlaymakerStateMachineIntegration integration = screen.GetComponent<PlaymakerStateMachineIntegration>();
		integration.Mediator.BindHandlers(this);
		integration.DataRequestHandler.Subscribe(this);
		integration.BeginStateMachine();
	}

	public virtual void SetScreen(TutorialScreenBase screen) { SetTutorialScreen(screen); }

	public virtual void SetTutorialScreen(TutorialScreenBase screen) { }

	public virtual void ShowScreen() { ShowTutorialScreen(); }

	public virtual void ShowTutorialScreen() { }

	public virtual void CloseScreen() { HideTutorialScreen(); }

	public virtual void HideTutorialScreen() { }

	public virtual void OnScreenShown() { OnEnter(); }

	public virtual void OnEnter() { }

	public virtual void OnScreenHidden() { OnExit(); }

	public virtual void OnExit() { }

	protected virtual void RegisterCommands(Action<Action<CommandParametersBase>, Type> register) { RegisterCommandsFromPlaymaker(register); }

	protected virtual void RegisterCommandsFromPlaymaker(Action<Action<CommandParametersBase>, Type> register) { }

	protected virtual void RegisterDataRequests(Action<Type, Action<IPlayMakerDataRequest>> register) { RegisterPlayMakerRequests(register); }

	protected virtual void RegisterPlayMakerRequests(Action<Type, Action<IPlayMakerDataRequest>> register) { }

	public void RegisterHandler(Action<Action<CommandParametersBase>, Type> register)
	{
		RegisterCommands(register);
	}

	public void RegisterPlayMakerData(Action<Type, Action<IPlayMakerDataRequest>> register)
	{
		RegisterDataRequests(register);
	}
}
