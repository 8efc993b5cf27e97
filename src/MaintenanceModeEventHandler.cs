/*
 * Photon handler for the maintenance-mode web-services event: it reads the string in event
 * parameter 19 and passes it to Dispatch in the base class.
 */
using ExitGames.Client.Photon;
using Services.Web.Photon;

internal sealed class MaintenanceModeEventHandler : EventRequestBase<string>, IAnswerHandler<string>, IDataReceiver<string>, IEventSource
{
    public override WebServicesEventCode GetEventCode()
    {
        return WebServicesEventCode.MaintenanceMode;
    }

    protected override void HandleEvent(EventData eventData)
    {
        string message = (string)eventData.Parameters[19];

        Dispatch(message);
    }
}
