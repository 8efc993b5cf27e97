using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Drops the named avatars from the session's texture cache, players' from the first list and
/// the others' from the second, so the next load fetches them afresh.
/// </summary>
internal sealed class AvatarCacheClearRequest : ImageLoadRequest
{
    List<string> playerNames;
    List<string> otherNames;
    bool done;

    public bool isDone
    {
        get { return done; }
    }

    public void Inject(List<string> names, List<string> urls)
    {
        playerNames = names;
        otherNames = urls;
    }

    public void Execute()
    {
        if (playerNames != null)
        {
            foreach (string name in playerNames)
            {
                SessionCache.sessionState.RemovePrimary(name);
            }
        }
        if (otherNames != null)
        {
            foreach (string name in otherNames)
            {
                SessionCache.sessionState.RemoveSecondary(name);
            }
        }
        done = true;
    }
}
