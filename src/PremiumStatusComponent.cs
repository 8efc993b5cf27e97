/*
 * HUD state for the build-mode screen. Its layout queries return fixed values, and its lifecycle
 * calls go to the injected MothershipController: SetOwner toggles the mothership, GetSyncState
 * activates it and IsOwner deactivates it. It also registers a PlayMaker handler that answers
 * premium-status requests from the injected PremiumTimer. Both must be injected before use; only
 * IsSynced checks for a missing controller.
 */
using Svelto.IoC;
using System;

internal sealed class PremiumStatusComponent : IHudState, INodeCommandSource, IPlayMakerRegistry, Svelto.ES.Legacy.IComponent
{
	[Inject]
	internal MothershipController mothershipController
	{
		private get;
		set;
	}

	[Inject]
	internal PremiumTimer premiumTimer
	{
		private get;
		set;
	}

	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.BuildMode;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.OffScreen;
	}

	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.BuildShortCuts;
	}

	public bool IsFirstHudVisible()
	{
		return false;
	}

	public bool IsSecondHudVisible()
	{
		return true;
	}

	public void SetOwner(bool isShown)
	{
		mothershipController.SetMothershipActive(isShown);
	}

	public bool IsThirdHudVisible()
	{
		return false;
	}

	public ScreenLayer GetScreenLayer()
	{
		return ScreenLayer.DoNotFade;
	}

	public ScreenResult GetSyncState()
	{
		ScreenResult result = mothershipController.Activate();
		return result;
	}

	public bool IsOwner()
	{
		// Deactivation happens as a side effect of this query, and the controller's result is
		// passed through.
		bool result = mothershipController.Deactivate();
		return result;
	}

	public bool IsSynced()
	{
		if (mothershipController == null)
		{
			return false;
		}
		return mothershipController.IsActive();
	}

	/// <summary>
	/// Registers no commands.
	/// </summary>
	void INodeCommandSource.RegisterHandler(Action<Action<CommandParametersBase>, Type> registerCommand)
	{
	}

	void IPlayMakerRegistry.RegisterPlayMakerData(Action<Type, Action<global::PlayMaker.IPlayMakerDataRequest>> action)
	{
		action(typeof(global::PlayMaker.GetPlayerIsPremiumRequest), delegate(global::PlayMaker.IPlayMakerDataRequest request)
		{
			// Results are assigned before Execute, so the request runs with the premium flag read
			// at that moment.
			request.AssignResults(new global::PlayMaker.GetPlayerIsPremiumRequestResult(premiumTimer.IsPremium()));
			request.Execute();
		});
	}
}
