/*
 * Keeps a sorted copy of clan member entries and builds expandable-list headers from it for a GUI
 * list data source. Entries arrive in two ways. Dispatcher events registered at construction call
 * the one-argument MergeList, which notifies list-updated subscribers. WaitForService sends a
 * request chosen by the view mode and calls the two-argument MergeList, which runs the
 * continuation and then RaiseChanged. Each merge copies the array, sorts it with
 * ClanMemberSortingComparer and rebuilds the headers, and SetViewMode has to come before
 * WaitForService for the right request to be made.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mothership;
using Robocraft.GUI;
using SocialServiceLayer;
using UnityEngine;

internal sealed class ClanMemberList2 : ObservableDataSource
{
    #region Private

    /// <summary>
    /// Subscribers are invoked only from the event-driven MergeList, not from the service-answer
    /// path.
    /// </summary>
    private event Action _onListUpdated;
    /// <summary>
    /// Stays null until the first merge; GetCount and GetData treat null as an empty list and
    /// return 0 or default.
    /// </summary>
    private ClanMemberEntry[] _clanMemberListSortingData;
    private ServiceContext _serviceContext;
    private EventDispatcher4 _eventDispatcher;
    /// <summary>
    /// Read by WaitForService only in AnotherClan mode, where it is injected into the request.
    /// </summary>
    private string _clanTag = string.Empty;
    /// <summary>
    /// Rebuilt from scratch by GenerateList on every merge, so it always matches the latest sorted
    /// array.
    /// </summary>
    private readonly List<ExpandeableListHeaderData> _headers = new List<ExpandeableListHeaderData>();
    /// <summary>
    /// Starts as NoClan, in which case WaitForService continues at once and no member data is
    /// requested.
    /// </summary>
    private Mothership.ClanViewMode _viewMode = Mothership.ClanViewMode.NoClan;

    #region Construction

    /// <summary>
    /// Start registers the dispatcher listeners here, so the list follows profile updates from the
    /// moment it is built.
    /// </summary>
    public ClanMemberList2(ServiceContext serviceContext, EventDispatcher4 eventDispatcher)
    {
        _serviceContext = serviceContext;
        _eventDispatcher = eventDispatcher;
        Start();
    }

    #endregion

    #region List callbacks

    /// <summary>
    /// Adding the same callback twice makes it run twice per update, as with any multicast
    /// delegate.
    /// </summary>
    public void SubscribeListChanged(Action callback)
    {
        _onListUpdated += callback;
    }

    /// <summary>
    /// Removes a callback that is called when the list has been updated. Any line-item changing here
    /// should ensure this callback is fired.
    /// </summary>
    public void UnsubscribeListChanged(Action callback)
    {
        _onListUpdated -= callback;
    }

    #endregion

    #region ObservableDataSource

    /// <summary>
    /// Only header index 0 has items, namely the number of headers, so with offline and banned
    /// members present GetCount(0) is 3 and any other index gives 0.
    /// </summary>
    public override int GetCount(int headerIndex)
    {
        if (_clanMemberListSortingData == null)
        {
            return 0;
        }

        if (headerIndex == 0)
        {
            return _headers.Count;
        }
        return 0;
    }

    #endregion

    #endregion

    #region Private

    private void Start()
    {
        //listen for list changing
        _eventDispatcher.AddOnLocalProfileUpdated<ClanMembersLoadedEvent, ClanMemberEntry[], ClanMemberEntry>(OnClanListChanged, null);
        _eventDispatcher.AddOnLocalProfileUpdated<ClanMemberChangedEvent, ClanMemberEntry[], ClanMemberEntry>(OnClanListChanged, null);
        // The sort parameters passed with the sorted-list event are ignored; only the member array
        // is merged.
        _eventDispatcher.AddOnLocalProfileUpdated<ClanMemberListSortedEvent, ClanMemberEntry[], CubeQueryParams>((members, o) =>
        {
            MergeList(members);
        }, null);
    }

    private void OnClanListChanged(ClanMemberEntry[] clanMemberSortingData, ClanMemberEntry changedMember)
    {
        MergeList(clanMemberSortingData);
    }

    public void SetViewMode(ClanViewMode inClanViewMode, string inClanTag)
    {
        _viewMode = inClanViewMode;
        _clanTag = inClanTag;
    }

    /// <summary>
    /// Only ExpandeableListHeaderData is served, looked up by headerIndex; any other T, or any
    /// exception from the conversion, yields default(T).
    /// </summary>
    public override T GetData<T>(int headerIndex, int section)
    {
        if (_clanMemberListSortingData == null)
        {
            return default(T);
        }

        ValidateIndex(headerIndex, section);
        T retVal = default(T);

        if (typeof(T) == typeof(ExpandeableListHeaderData))
        {
            ExpandeableListHeaderData data = _headers[headerIndex];
            try
            {
                retVal = (T)Convert.ChangeType(data, typeof(T));
            }
            catch
            {
                retVal = default(T);
            }
        }
        return retVal;
    }

    /// <summary>
    /// YourClan sends an ISaveRequest and AnotherClan an AnotherClanInfoRequest carrying the clan
    /// tag; both answers go to MergeList, and a failed request goes straight to the given fallback.
    /// </summary>
    public sealed override void WaitForService(Action continuation, Action<Svelto.ServiceLayer.ServiceBehaviour> fallback)
    {

        if (_viewMode == ClanViewMode.YourClan)
        {
            var request = _serviceContext.Create<ISaveRequest>();

            request
                .SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<ClanDataAnswer>(response => MergeList(response, continuation), fallback))
                .Execute();
        }
        if (_viewMode == ClanViewMode.AnotherClan)
        {
            var request = _serviceContext.Create<AnotherClanInfoRequest>();
            request.Inject(_clanTag);

            request
                .SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<ClanDataAnswer>(response => MergeList(response, continuation), fallback))
                .Execute();
        }

        if (_viewMode == ClanViewMode.NoClan)
        {
            continuation();
        }

    }


    /// <summary>
    /// Coroutine form that yields each frame until either callback fires; a failure is logged and
    /// leaves the stored list unchanged.
    /// </summary>
    public override IEnumerator WaitForService()
    {
        bool done = false;
        WaitForService(
            () => { done = true; },
            serviceBehaviour =>
            {
                Utility.Console.Log("Failure in a " + GetType().Name);
                done = true;
            });

        while (!done)
        {
            yield return null;
        }
    }

    /// <summary>
    /// The continuation runs before RaiseChanged, and this path does not notify the list-updated
    /// subscribers.
    /// </summary>
    private void MergeList(ClanDataAnswer response, Action continuation)
    {
        _clanMemberListSortingData = new ClanMemberEntry[response.members.Length];
        Array.Copy(response.members, _clanMemberListSortingData, response.members.Length);
        SortListByRole();
        GenerateList();
        continuation();
        RaiseChanged();
    }

    /// <summary>
    /// Call when the ranks are changed, or when a new member is added or removed from the clan to re-sort things.
    /// </summary>
    private void MergeList(ClanMemberEntry[] sortingData)
    {
        // Copying keeps the in-place sort from reordering the caller's array.
        _clanMemberListSortingData = new ClanMemberEntry[sortingData.Length];
        Array.Copy(sortingData, _clanMemberListSortingData, sortingData.Length);
        
        SortListByRole();
        GenerateList();
        SafeEvent.SafeRaise(_onListUpdated);
    }

    private void SortListByRole()
    {
        // Sorting here decides where GenerateList places the offline and banned headers, since
        // each header is positioned at the first matching entry.
        Array.Sort<IClanMemberListSortingData>(_clanMemberListSortingData, new ClanMemberSortingComparer());
    }

    /// <summary>
    /// Adds a fixed first header at position 0, then an offline header at the first offline entry
    /// and a banned header at the first banned entry, and stops scanning once both are found.
    /// </summary>
    private void GenerateList()
    {
        _headers.Clear();
        _headers.Add(new ExpandeableListHeaderData(0, true, StringTableBase<StringTable>.Instance.GetString("ClanTechHeader"), 1));
        bool hasNotActivePlayers = false;
        bool hasBannedPlayers = false;
        // For sorted entries online, online, offline, banned, the headers are at positions 0, 2
        // and 3; a single entry that is both offline and banned gets both headers at its position,
        // with the offline one first.
        for (int i = 0; i < _clanMemberListSortingData.Length && (!hasNotActivePlayers || !hasBannedPlayers); i++)
        {
            if (!_clanMemberListSortingData[i].IsOnline() && !hasNotActivePlayers)
            {
                _headers.Add(new ExpandeableListHeaderData(i, true, StringTableBase<StringTable>.Instance.GetString("ClanTechList"), 0));
                hasNotActivePlayers = true;
            }

            if (_clanMemberListSortingData[i].GetStatus() == ItemState2.Banned && !hasBannedPlayers)
            {
                _headers.Add(new ExpandeableListHeaderData(i, true, StringTableBase<StringTable>.Instance.GetString("ClanMemberListYouAreBanned"), 3));
                hasBannedPlayers = true;
            }
        }

        // With nobody offline, the offline header goes at position Length, after the last entry;
        // for four online members the headers are at 0 and 4.
        if (!hasNotActivePlayers)
        {
            _headers.Add(new ExpandeableListHeaderData(_clanMemberListSortingData.GetLength(0), true, StringTableBase<StringTable>.Instance.GetString("ClanTechList"), 0));
        }
    }

    #endregion
}
