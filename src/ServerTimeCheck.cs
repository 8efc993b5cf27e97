/*
 * Test-mode startup screen. When GameState.CheckStartup passes, it fetches the server time and
 * returns Wait; otherwise it returns Skip. The player is then loaded with room settings whose last
 * flag says whether that time is less than a day old. A failed request is only logged, and no
 * player is loaded.
 */
using System;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ServerTimeCheck : TestModeScreen
{
    [Inject]
    public IServiceRequestFactory RequestFactory { protected get; set; }

    public override ScreenResult GetSyncState()
    {
        if (GameState.CheckStartup())
        {
            RequestServerTime();
            return ScreenResult.Wait;
        }
        return ScreenResult.Skip;
    }

    private void OnServerTimeFailed(ServiceBehaviour behaviour)
    {
        Utility.Console.Log(StringLookup.Lookup(1458710485));
        Logger.LogError(StringLookup.Lookup(1458710396), StringLookup.Lookup(1458710360), null, null);
    }

    protected void RequestServerTime()
    {
        IServerRequest request = RequestFactory.Create<IServerRequest>();
        request.SetAnswer(new ServiceAnswer<DateTime>(OnServerTime, OnServerTimeFailed));
        request.Execute();
    }

    private void OnServerTime(DateTime serverTime)
    {
        bool isRecent = false;
        DateTime now = DateTime.UtcNow;
        // Positive when the server clock is behind local UTC: server 10:00 and now 09:00 the next
        // day gives 23 hours, so the time counts as recent; a server time ahead of now gives a
        // negative value and also counts as recent.
        double hoursElapsed = (now - serverTime).TotalHours;
        if (hoursElapsed < 24d)
        {
            isRecent = true;
        }
        RoomSettings settings = new RoomSettings(StringLookup.Lookup(1458756976), false, GameModeType.TestMode, isRecent);
        CommandFactory.Build<LoadPlayerCommand>().Inject(settings).Execute();
    }
}
