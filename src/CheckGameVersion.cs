using System;
using Svelto.ServiceLayer;
using UnityEngine;

/// <summary>
/// Checks the client's version against the latest one that the web services know. An older client
/// cannot go on: the check reports a CheckGameVersionException instead of calling back. A client
/// with no version number, one run from the editor, passes any check.
/// </summary>
internal sealed class CheckGameVersion
{
    public static readonly CheckGameVersion instance = new CheckGameVersion();

    private IServiceRequestFactory lastFactory;
    private Action<int> lastCallback;

    /// <summary>
    /// The version built into the client, or -1 when it has none.
    /// </summary>
    public static int EmbeddedVersion()
    {
        int version;
        return int.TryParse(Application.version, out version) ? version : -1;
    }

    public void CheckLatestBuild(IServiceRequestFactory factory, Action<int> onVersionVerified)
    {
        lastFactory = factory;
        lastCallback = onVersionVerified;
        factory.Create<ClientVersionRequest>()
            .SetAnswer(new ServiceAnswer<BuffDescriptor>(latest => OnLatestVersion(latest.GetId()), OnFailed))
            .Execute();
    }

    /// <summary>
    /// Checks again against the factory and callback of the last check, once the configuration
    /// has been downloaded; before any check it does nothing.
    /// </summary>
    public void CheckLatestBuild()
    {
        if (lastFactory != null)
        {
            CheckLatestBuild(lastFactory, lastCallback);
        }
    }

    private void OnLatestVersion(int latestVersion)
    {
        int embedded = EmbeddedVersion();
        if (embedded != -1 && embedded < latestVersion)
        {
            Utility.Console.LogException(new CheckGameVersionException(embedded + " < " + latestVersion));
            return;
        }
        if (lastCallback != null)
        {
            lastCallback(latestVersion);
        }
    }

    private void OnFailed(ServiceBehaviour behaviour)
    {
        Utility.Console.LogException(new CheckGameVersionException(behaviour.errorBody));
    }
}
