/*
 * Handles the CustomGameRefreshNeeded web-service event by reading a string from parameter 172 and
 * dispatching it.
 */
using ExitGames.Client.Photon;
using Services.Web.Photon;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class CustomGameRefreshHandler : EventRequestBase<string>, GameNameChangedEvent, IAnswerHandler<string>, IDataReceiver<string>, IEventSource
{
  [SpecialName]
  public override WebServicesEventCode GetEventCode()
  {
    return WebServicesEventCode.CustomGameRefreshNeeded;
  }

  protected override void HandleEvent(EventData a)
  {
    // The indexer throws if key 172 is absent, and the cast throws if the value isn't a string.
    string x = (string) ((Dictionary<byte, object>) a.Parameters)[(byte) 172];
    this.Dispatch(x);
  }
}
