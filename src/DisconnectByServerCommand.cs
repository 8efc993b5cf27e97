/*
 * Handles a disconnect reported by the game server. Inject stores the ErrorPacket. Execute then
 * records the disconnect and error code in the game state, calls ResumeFiring and logs. It then
 * shows a dialog whose title and body come either from a localized key plus the packet's own
 * message, or from the string table keyed by the error code. The dialog's button applies a setting
 * and marks the weapons startup ready, once only. ReportDisconnect sends the registry's keys with
 * an error log and is reached through SendDisconnectReport.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.ECS;
using Svelto.IoC;

internal sealed class DisconnectByServerCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	[Inject]
	internal ScreenNavigator2 InputManager
	{
		private get
		{
			return this.screenNavigator;
		}


		set
		{
			this.screenNavigator = value;
		}
	}


	[Inject]
	internal ICommandFactory CommandFactory
	{
		private get
		{
			return this.commandFactory;
		}


		set
		{
			this.commandFactory = value;
		}
	}


	[Inject]
	internal AimTicker SessionService
	{
		private get
		{
			return this.aimTicker;
		}


		set
		{
			this.aimTicker = value;
		}
	}


	[Inject]
	internal UserStatsProvider ItemDataProvider
	{
		private get
		{
			return this.userStatsProvider;
		}


		set
		{
			this.userStatsProvider = value;
		}
	}


	[Inject]
	internal NetworkSessionInfo UserIdProvider
	{
		private get
		{
			return this.sessionInfo;
		}


		set
		{
			this.sessionInfo = value;
		}
	}


	[Inject]
	internal WeaponsStartup NavigationService
	{
		private get
		{
			return this.weaponsStartup;
		}


		set
		{
			this.weaponsStartup = value;
		}
	}


	[Inject]
	internal GameStateHolder GameStateService
	{
		private get
		{
			return this.gameStateHolder;
		}


		set
		{
			this.gameStateHolder = value;
		}
	}


	/// <summary>
	/// Execute reads errorPacket, so Inject must run first with an ErrorPacket; any other object
	/// leaves the field null.
	/// </summary>
	public IDispatchableCommand Inject(object dependency)
	{
		this.errorPacket = (dependency as ErrorPacket);
		return this;
	}


	public void Execute()
	{
		this.GameStateService.Set(GameStateResult.DisconnectByGameServer, this.errorPacket.ErrorCode);
		this.SessionService.ResumeFiring();
		Utility.Console.Log("[DisconnectedByGameServerCommand] " + StringTableBase<StringTable>.Instance.GetString(this.errorPacket.ErrorCode.ToString() + ConnectionKeys.PrimaryKey));
		string message;
		string body;
		// For the custom-string code the server supplies the body text itself, so only the title
		// is localized.
		if (this.errorPacket.ErrorCode == ErrorCode.STR_ERR_CUSTOM_STRING)
		{
			message = Localization.Get("ID_BANNED_02", true);
			body = this.errorPacket.CustomMessage;
		}
		else
		{
			// Each lookup key is the error code's name plus ConnectionKeys.PrimaryKey, and the
			// body uses SecondaryKey the same way.
			message = StringTableBase<StringTable>.Instance.GetString(this.errorPacket.ErrorCode.ToString() + ConnectionKeys.PrimaryKey);
			body = StringTableBase<StringTable>.Instance.GetString(this.errorPacket.ErrorCode.ToString() + ConnectionKeys.SecondaryKey);
		}
		DialogOptions data = new DialogOptions(message, body, StringTableBase<StringTable>.Instance.GetString("ACP39_ENDSCREEN_2"), delegate
		{
			// hasExited stops repeated callback runs from applying the setting and calling
			// MarkReady more than once.
			if (!this.hasExited)
			{
				this.CommandFactory.Build<ApplySettingCommand>().Inject(true).Execute();
				this.NavigationService.MarkReady();
				this.hasExited = true;
			}
		});
		this.InputManager.SetShortCutPolicy(ShortCutMode.NoKeyboardInputAllowed);
		ErrorReporter.pdg(data, null, true);
	}


	private void SendDisconnectReport()
	{
		this.ReportDisconnect(this.UserIdProvider.GetChecksum());
	}


	private void ReportDisconnect(string checksum)
	{
		try
		{
			// Keys are numbered in enumeration order, e.g. two entries become RingId0 and RingId1;
			// any exception is caught and logged, so reporting does not throw to the caller.
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			IDictionary<string, PlayerRecord> registry = this.ItemDataProvider.GetRegistry();
			if (registry != null)
			{
				int index = 0;
				foreach (string key in registry.Keys)
				{
					dictionary.Add("RingId" + index++, key);
				}
			}
			Logger.LogError("[DisconnectedByGameServerCommand] " + this.errorPacket.ErrorCode.ToString(), null, null, dictionary);
		}
		catch (Exception ex)
		{
			Logger.LogError(ex);
		}
	}


	public DisconnectByServerCommand()
	{
	}


	private ScreenNavigator2 screenNavigator;

	private ICommandFactory commandFactory;

	private AimTicker aimTicker;

	private UserStatsProvider userStatsProvider;

	private NetworkSessionInfo sessionInfo;

	private WeaponsStartup weaponsStartup;

	private GameStateHolder gameStateHolder;

	private ErrorPacket errorPacket;

	private bool hasExited;
}
