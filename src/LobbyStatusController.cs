/*
 * Reports lobby client status. After injection it registers for roster notifications on the chat
 * service's dispatcher. Each roster marks the reporter active unless the roster is new, then
 * reports it.
 */
using System;
using Svelto.IoC;

internal sealed class LobbyStatusController : ClientStatusReporter, IInitialize
{
	[Inject]
	internal ChatServiceProvider LobbyService { private get; set; }

	EventDispatcher4 _eventDispatcher;

	public void OnDependenciesInjected()
	{
		_eventDispatcher = LobbyService.GetRecord();
		_eventDispatcher.Register<ChatMessageEvent, RosterList>(new Action<RosterList>(OnLobbyNotified), null);
	}

	public override void OnFrameworkDestroyed()
	{
		// The null check lets destruction run before injection, or more than once, without
		// touching a disposed dispatcher.
		if (_eventDispatcher != null)
		{
			_eventDispatcher.Dispose();
			_eventDispatcher = null;
		}
	}

	public void OnLobbyNotified(RosterList roster)
	{
		UpdateStatus(roster);
	}

	protected override string GetStateName()
	{
		return ClientStatusReporter.GameState.Lobby.ToString();
	}

	void UpdateStatus(RosterList roster)
	{
		isActive = !roster.IsNew();
		Report(roster);
	}
}
