/*
 * Keeps a list of online clan members for display and updates it from clan events. WaitForService
 * loads clan data, the roster and the custom game session in parallel, then rebuilds the list
 * without the local user. Afterwards the event handlers add or remove entries, and every change
 * raises the base class's changed notification. Each entry carries a flag that is true only when
 * the member was not found in the roster, and for a full load not tagged in the session either.
 */
using Svelto.ServiceLayer;
using Svelto.Tasks;
using System.Collections;

sealed class PlayerListPresenter : ItemListBase
{
    RosterList roster;

    EventDispatcher4 eventDispatcher;

    public PlayerListPresenter(ServiceContext context, IServiceRequestFactory serviceRequestFactory, EventDispatcher4 dispatcher) : base(context, serviceRequestFactory)
    {
        eventDispatcher = dispatcher;
        RegisterListeners();
    }

    void RegisterListeners()
    {
        eventDispatcher.Subscribe<ClanMemberListSortedEvent, ClanMemberEntry[], CubeQueryParams>((ClanMemberEntry[] members, CubeQueryParams query) =>
        {
            bool removed = false;
            // A member is removed only when useLeftHand holds a value and that value is false; null or
            // true leaves the list unchanged.
            if (query.useLeftHand.HasValue)
            {
                if (!query.useLeftHand.Value && RemoveMember(query.flightName))
                    removed = true;
            }
            // Sorting and the change notice happen only when an entry was actually removed.
            if (removed)
            {
                SortItems();
                RaiseChanged();
            }
        }, null);

        eventDispatcher.Subscribe<ClanMembersLoadedEvent, ClanMemberEntry[], ClanMemberEntry>((ClanMemberEntry[] members, ClanMemberEntry member) =>
        {
            // Appended without sorting, and the flag checks only the roster that WaitForService
            // stored, not the session.
            if (member.IsOnline())
            {
                items.Add(new ShieldEntry(member.Name, !roster.ContainsMember(member.Name), member.GetRankInfo()));
                RaiseChanged();
            }
        }, null);

        eventDispatcher.Subscribe<ClanMemberChangedEvent, ClanMemberEntry[], ClanMemberEntry>(OnMemberChanged, null);
    }

    void OnMemberChanged(ClanMemberEntry[] members, ClanMemberEntry member)
    {
        if (RemoveMember(member.Name))
            RaiseChanged();
    }

    /// <summary>
    /// Removes only the first entry whose label matches the name, and reports whether one was
    /// found.
    /// </summary>
    bool RemoveMember(string memberName)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].Label == memberName)
            {
                items.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    public override IEnumerator WaitForService()
    {
        var clanRequest = ((IServiceRequestFactory)itemSource).Create<ISaveRequest>();
        var clanTask = new TaskService<ClanDataAnswer>(clanRequest);

        var rosterRequest = ((IServiceRequestFactory)itemSource).Create<ClanDataRequest2>();
        var rosterTask = new TaskService<RosterList>(rosterRequest);

        var sessionRequest = requestFactory.Create<CustomGameSessionRequest>();
        var sessionTask = new TaskService<GameSessionSnapshot>(sessionRequest);

        // All three requests run together. The checks below report only the first failure, in
        // clan, roster, session order, by yielding that task's behaviour and stopping, which
        // leaves the list as it was.
        yield return new ParallelTaskCollection()
        {
            clanTask,
            rosterTask,
            sessionTask
        };

        if (!clanTask.succeeded)
        {
            yield return clanTask.behaviour;
            yield break;
        }

        if (!rosterTask.succeeded)
        {
            yield return rosterTask.behaviour;
            yield break;
        }

        if (!sessionTask.succeeded)
        {
            yield return sessionTask.behaviour;
            yield break;
        }

        roster = rosterTask.result;
        GameSessionSnapshot session = sessionTask.result;
        ClanDataAnswer clanData = clanTask.result;

        items.Clear();

        // A null clan answer leaves the list empty, but the change is still raised.
        if (clanData != null)
        {
            string userName = Authentication.User.Instance().Username;
            for (int i = 0; i < clanData.members.Length; i++)
            {
                ClanMemberEntry member = clanData.members[i];
                if (member.IsOnline() && member.Name != userName)
                {
                    // Flagged true only when the member is neither in the roster nor tagged in the
                    // session.
                    items.Add(new ShieldEntry(member.Name, !(roster.ContainsMember(member.Name) || HasTag(member.Name, session)), member.GetRankInfo()));
                }
            }
            SortItems();
        }

        RaiseChanged();
        // The last value yielded is what the caller reads as the outcome: none means success.
        yield return null;
    }
}
