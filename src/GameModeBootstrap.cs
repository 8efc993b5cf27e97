using System;
using Svelto.IoC;

/// <summary>
/// Sets up the session data for practice mode
/// </summary>
internal sealed class GameModeBootstrap : NetworkSessionInfo, IInitialize
{
    void IInitialize.OnDependenciesInjected()
    {
        // Sets up a practice-mode session locally with the current UTC time and no further data.
        SessionInfo sessionInfo = new SessionInfo(StringLookup.Lookup(1458726316), 0, StringLookup.Lookup(1458814990),
            new GameModeKey(GameModeType.PraticeMode, false, false, false), DateTime.UtcNow, null, null);

        base.ApplyServerData(sessionInfo);
    }
}
