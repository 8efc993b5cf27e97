/*
 * Runs the steps for joining a brawl once WithGameMode has set the mode: set the game mode, check
 * the brawl version, load game data, then ask the server whether the current robot may enter. Each
 * step shows a loading screen under a looked-up key and hides it with the same key before the next
 * step or an error dialog. A passing robot leads to the battle countdown screen; any other result
 * becomes a dialog whose second button opens the brawl details screen.
 */
using System;
using System.Collections;
using Services.Web.Photon;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Console = Utility.Console;

internal sealed class BrawlEntryFlowCommand : ICommand
{
	/// <summary>
	/// Holds the enum's default value if Execute runs before WithGameMode.
	/// </summary>
	private GameModeType gameModeType;

	[Inject]
	internal IServiceRequestFactory RequestFactory { private get; set; }

	[Inject]
	internal LoadingScreenController LoadingScreen { private get; set; }

	[Inject]
	internal GuiScreenService ScreenService { private get; set; }

	[Inject]
	internal GameModeController GameModeService { private get; set; }

	public void Execute()
	{
		// The mode is set before any server call, so it stays set even if a later check fails.
		this.GameModeService.SetMode(new GameModeKey(this.gameModeType, false, true, false));
		this.LoadingScreen.Show(StringLookup.Lookup(1458712380), false);
		TaskRunner.Instance.Run(this.RunBrawlFlow());
	}

	private IEnumerator RunBrawlFlow()
	{
		IEnumerator validationEnumerator = LoadingCoroutines.CheckBrawlVersionCoroutine(this.RequestFactory);
		yield return validationEnumerator;
		// The version coroutine's last yielded value is taken as its result; a null behaviour
		// means success, and versionChanged decides whether the data load retries on failure.
		LoadingCoroutines.VersionCheckResult robotResult = validationEnumerator.Current as LoadingCoroutines.VersionCheckResult;
		if (robotResult.behaviour == null)
		{
			yield return this.CheckRobot(robotResult.versionChanged);
		}
		else
		{
			this.OnVersionCheckFailed(robotResult.behaviour);
		}
	}

	private IEnumerator CheckRobot(bool retryOnFailure)
	{
		// The first loading screen closes here, whether or not the data load that follows
		// succeeds.
		this.LoadingScreen.Hide(StringLookup.Lookup(1458712380));
		IEnumerator checkEnumerator = LoadingCoroutines.LoadGameDataCoroutine(retryOnFailure, this.LoadingScreen);
		yield return checkEnumerator;
		// The data coroutine's final value must be a bool; validation runs only when it is true,
		// otherwise the flow ends here with no dialog from this class.
		if ((bool)checkEnumerator.Current)
		{
			this.ValidateRobot();
		}
	}

	private void OnVersionCheckFailed(ServiceBehaviour serviceBehaviour)
	{
		this.LoadingScreen.Hide(StringLookup.Lookup(1458712380));
		ErrorReporter.pdg(new DialogOptions(serviceBehaviour.errorTitle, serviceBehaviour.errorBody), null, true);
	}

	private void ValidateRobot()
	{
		this.LoadingScreen.Show(StringLookup.Lookup(1458726682), false);
		IRobotValidator validator = this.RequestFactory.Create<IRobotValidator>();
		validator.ClearCache();
		validator.SetAnswer(new ServiceAnswer<ValidateRobotForBrawlResult>(new Action<ValidateRobotForBrawlResult>(this.OnValidated), new Action<ServiceBehaviour>(this.OnValidationFailed))).Execute();
	}

	private void ShowBrawlDetails()
	{
		this.ScreenService.ShowScreen(GuiScreens.BrawlDetails);
	}

	private void OnValidated(ValidateRobotForBrawlResult validateRobotForBrawlResult)
	{
		this.LoadingScreen.Hide(StringLookup.Lookup(1458726682));
		this.HandleValidationResult(validateRobotForBrawlResult);
	}

	private void OnValidationFailed(ServiceBehaviour serviceBehaviour)
	{
		this.LoadingScreen.Hide(StringLookup.Lookup(1458726682));
		ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458726425)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458727329))), null, true);
		Console.Log(StringLookup.Lookup(1458727421));
	}

	private void HandleValidationResult(ValidateRobotForBrawlResult validateRobotForBrawlResult)
	{
		// A passing robot goes straight to the countdown; every other result falls through to a
		// dialog.
		if (validateRobotForBrawlResult == ValidateRobotForBrawlResult.CanPlayBrawl)
		{
			this.ScreenService.ShowScreen(GuiScreens.BattleCountdown);
			return;
		}
		string titleKey = StringLookup.Lookup(1458726656);
		// Results the switch does not match leave bodyKey empty and keep the default title.
		string bodyKey = string.Empty;
		switch (validateRobotForBrawlResult)
		{
		case ValidateRobotForBrawlResult.BrawlModeLocked:
			bodyKey = StringLookup.Lookup(1458726759);
			break;
		case ValidateRobotForBrawlResult.CPUTooHigh:
			bodyKey = StringLookup.Lookup(1458726580);
			break;
		case ValidateRobotForBrawlResult.CPUTooLow:
			bodyKey = StringLookup.Lookup(1458726532);
			break;
		case ValidateRobotForBrawlResult.CubeIDNotAllowed:
		// Both cube restrictions share one message.
		case ValidateRobotForBrawlResult.CubeTypeNotAllowed:
			bodyKey = StringLookup.Lookup(1458726613);
			break;
		case ValidateRobotForBrawlResult.PhotonServerErrorOccured:
			// Only the server-error case replaces the title as well as the body.
			titleKey = StringLookup.Lookup(1458726425);
			bodyKey = StringLookup.Lookup(1458726516);
			break;
		}
		string title = StringTableBase<StringTable>.Instance.GetString(titleKey);
		string body = StringTableBase<StringTable>.Instance.GetString(bodyKey);
		string firstButtonText = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550));
		string secondButtonText = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458726470));
		// The first button only logs the dismissal; the second opens the brawl details screen.
		ErrorReporter.pdg(new DialogOptions(title, body, firstButtonText, secondButtonText, new Action(BrawlEntryFlowCommand.LogDialogDismissed), new Action(this.ShowBrawlDetails)), null, true);
	}

	/// <summary>
	/// Returns this so BrawlEntryCommand can set the mode and call Execute in sequence.
	/// </summary>
	public ICommand WithGameMode(GameModeType gameModeType)
	{
		this.gameModeType = gameModeType;
		return this;
	}

	private static void LogDialogDismissed()
	{
		Console.Log(StringLookup.Lookup(1458727378));
	}
}
