using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The play screen's choice of game modes: a button a mode, usable only while its mode is
	/// enabled. The buttons' messages go to the play screen's controller; the custom games button
	/// makes the player's custom game.
	/// </summary>
	internal sealed class EnterPlanetDialogue : MonoBehaviour, IChainListener, IInitialize
	{
		public UIButton normalModeButton;

		public UIButton rankedModeButton;

		public UIButton teamDeathMatchButton;

		public UIButton customGamesButton;

		[Inject]
		internal EnterPlanetController Controller { private get; set; }

		[Inject]
		internal Svelto.Command.ICommandFactory CommandFactory { private get; set; }

		public void OnDependenciesInjected()
		{
			Controller.SetDialogue(this);
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public bool IsActive()
		{
			return gameObject.activeSelf;
		}

		public void SetNormalModeAvailability(GameModeAvailabilityState state)
		{
			normalModeButton.isEnabled = state == GameModeAvailabilityState.Enabled;
		}

		public void SetRankedModeAvailability(GameModeAvailabilityState state)
		{
			rankedModeButton.isEnabled = state == GameModeAvailabilityState.Enabled;
		}

		public void SetTeamDeathMatchAvailability(GameModeAvailabilityState state)
		{
			teamDeathMatchButton.isEnabled = state == GameModeAvailabilityState.Enabled;
		}

		public void SetCustomGamesAvailability(GameModeAvailabilityState state)
		{
			customGamesButton.isEnabled = state == GameModeAvailabilityState.Enabled;
		}

		public void OnCustomGamesClicked()
		{
			CommandFactory.Build<JoinCustomGameCommand2>().Execute();
		}

		public void Listen(object message)
		{
			Controller.OnButtonClicked(message);
		}
	}
}
