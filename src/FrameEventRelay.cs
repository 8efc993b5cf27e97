/*
 * On injection, subscribes to session-finished events and passes each event's BattleParameters to
 * the inherited ApplyServerData.
 */
using Svelto.IoC;

internal sealed class FrameEventRelay : NetworkSessionInfo, IInitialize
{
	[Inject]
	internal SignalEvents EventHub { private get; set; }

	void IInitialize.OnDependenciesInjected()
	{
		this.EventHub.AddFinished(delegate(SessionEvent sessionEvent)
		{
			this.ApplyServerData(sessionEvent.BattleParameters);
		});
	}
}
