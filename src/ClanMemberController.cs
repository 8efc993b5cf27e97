/*
 * Keeps a clan's sorted member list as a one-section data source for a list view, loads it from
 * services and keeps it current from dispatcher events. LoadClan requests the clan's member
 * answer, a roster and the members' Elo scores one after another and stops at the first failed
 * task; ApplyClanData then builds sortable entries, starts avatar loads, sorts them and raises a
 * change. Later events rebuild or patch the members array and re-sort it, while a loaded avatar
 * refreshes one row. SetViewMode must come before loading because it decides which request runs,
 * or whether any runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.Observer;
using Svelto.ServiceLayer;

internal sealed class ClanMemberController : ObservableDataSource, IDisposable
{
    private readonly IServiceRequestFactory serviceContext;
    private readonly IServiceRequestFactory requestFactory;
    private readonly EventDispatcher4 eventDispatcher;
    private readonly ImageLoader imageLoader;
    private readonly AvatarObserverHub avatarObserver;

    private RosterList currentClan;
    private string clanId = string.Empty;
    /// <summary>
    /// With NoClan, LoadClan returns at once without a request until SetViewMode changes the mode.
    /// </summary>
    private Mothership.ClanViewMode viewMode = Mothership.ClanViewMode.NoClan;
    /// <summary>
    /// An empty array lets GetCount and every loop work before the first load.
    /// </summary>
    private ClanMemberSortingData[] members = new ClanMemberSortingData[0];
    private IComparer<SocialServiceLayer.IClanMemberListSortingData> comparer = new ClanMemberSortingComparer();
    /// <summary>
    /// OnMembersChanged builds entries with whatever role is stored here: Officer until
    /// ApplyClanData first sets it.
    /// </summary>
    private ClanRole currentRole = ClanRole.Officer;

    public ClanMemberController( ServiceContext serviceContextRef, IServiceRequestFactory serviceRequestFactory, EventDispatcher4 eventDispatcherRef, ImageLoader imageLoaderRef, AvatarObserverHub avatarObserverRef )
    {
        this.serviceContext = serviceContextRef;
        this.eventDispatcher = eventDispatcherRef;
        this.requestFactory = serviceRequestFactory;
        this.avatarObserver = avatarObserverRef;
        this.imageLoader = imageLoaderRef;
        // Subscriptions are made in the constructor. Dispose removes the avatar observer action.
        this.RegisterListeners();
    }

    public override int GetCount( int section )
    {
        // Only section 0 has rows, one for each member.
        if (section == 0)
        {
            return this.members.GetLength( 0 );
        }
        return 0;
    }
    public void Dispose()
    {
        this.avatarObserver.RemoveAction( new ObserverAction<AvatarLoadedEvent>( this.OnAvatarLoaded ) );
    }
    private void RegisterListeners()
    {
        this.eventDispatcher.Subscribe<ClanInfoEvent, SocialServiceLayer.ClanInfo>( new Action<SocialServiceLayer.ClanInfo>( this.OnClanInfo ), null );
        this.eventDispatcher.Subscribe<IEventHandler3, NameIndexPair>( new Action<NameIndexPair>( this.OnMemberXpChanged ), null );
        // When a member-list-sorted event arrives, only the first member whose name matches
        // query.flightName is patched. An image load starts if that member's rank info is enabled,
        // and the online state and role change only when the nullable fields have values. The list
        // is re-sorted and a change raised even when no name matched.
        this.eventDispatcher.Subscribe<ClanMemberListSortedEvent, ClanMemberEntry[], CubeQueryParams>( delegate ( ClanMemberEntry[] entries, CubeQueryParams query )
        {
            for (int i = 0; i < this.members.Length; i++)
            {
                ClanMemberEntry member = this.members[i].Member;
                if (member.Name == query.flightName)
                {
                    if (member.GetRankInfo().IsEnabled)
                    {
                        this.imageLoader.StartLoadImage( ClanAction.Player, query.flightName );
                    }
                    if (query.useLeftHand.HasValue)
                    {
                        member.SetOnline( query.useLeftHand.Value );
                    }
                    if (query.powerUpType.HasValue)
                    {
                        member.SetRole( query.powerUpType.Value );
                    }
                    break;
                }
            }
            this.SortMembers();
            this.RaiseChanged();
        }, null );
        // Both the loaded and the changed events replace the whole list through OnMembersChanged.
        this.eventDispatcher.Subscribe<ClanMembersLoadedEvent, ClanMemberEntry[], ClanMemberEntry>( new Action<ClanMemberEntry[], ClanMemberEntry>( this.OnMembersChanged ), null );
        this.eventDispatcher.Subscribe<ClanMemberChangedEvent, ClanMemberEntry[], ClanMemberEntry>( new Action<ClanMemberEntry[], ClanMemberEntry>( this.OnMembersChanged ), null );
        this.avatarObserver.AddAction( new ObserverAction<AvatarLoadedEvent>( this.OnAvatarLoaded ) );
    }
    private void OnAvatarLoaded( ref AvatarLoadedEvent avatarLoaded )
    {
        if (avatarLoaded.avatarType == ClanAction.Player)
        {
            // Counts positions in the current array order, so the refreshed row is the member's
            // sorted position. Only the first name match is updated.
            int index = 0;
            foreach (ClanMemberSortingData data in this.members)
            {
                if (data.Member.Name == avatarLoaded.avatarName)
                {
                    data.SetAvatarTexture( avatarLoaded.texture );
                    this.RaiseItemChanged( index, 0 );
                    break;
                }
                index++;
            }
        }
    }
    private void OnClanInfo( SocialServiceLayer.ClanInfo clanInfo )
    {
        this.RaiseChanged();
    }
    private void OnMembersChanged( ClanMemberEntry[] clanMembers, ClanMemberEntry changedClanMember )
    {
        // Every entry gets the stored role, true for the flag that ApplyClanData sets only for
        // your own clan, and a score of -1. The list is neither sorted nor announced until
        // FetchMembersElo succeeds; if it fails, the entries stay unsorted with -1 scores.
        this.members = new ClanMemberSortingData[clanMembers.Length];
        for (int i = 0; i < clanMembers.Length; i++)
        {
            this.members[i] = new ClanMemberSortingData( clanMembers[i], this.currentRole, true, -1.0 );
        }
        TaskRunner.Instance.Run( this.FetchMembersElo() );
    }
    private IEnumerator FetchMembersElo()
    {
        // Names are copied at the start of the routine; scores are written back to the members
        // array as it stands when the reply arrives.
        string[] memberNames = new string[this.members.Length];
        for (int i = 0; i < this.members.Length; i++)
        {
            memberNames[i] = this.members[i].Member.Name;
        }
        EloRequest rankRequest = this.requestFactory.Create<EloRequest>();
        rankRequest.Inject( memberNames );
        TaskService<Services.Web.Photon.PlayersElo> rankTask = new TaskService<Services.Web.Photon.PlayersElo>( rankRequest );
        yield return rankTask;
        if (!rankTask.succeeded)
        {
            // On failure the error behaviour is the last value the routine yields.
            yield return rankTask.behaviour;
            yield break;
        }
        Dictionary<string, double> rankMap = rankTask.result.Ranked;
        for (int j = 0; j < this.members.Length; j++)
        {
            ClanMemberSortingData data = this.members[j];
            // The out argument writes the score field of the entry just read. On a miss
            // TryGetValue sets it to 0, not -1, and the missing name is logged.
            if (!rankMap.TryGetValue( data.Member.Name, out data.SortScore ))
            {
                Utility.Console.LogError( string.Concat( "ClanMemberController: All players arent ranked. Missing ", data.Member.Name, " in " ) );
            }
        }
        this.SortMembers();
        this.RaiseChanged();
    }
    private void OnMemberXpChanged( NameIndexPair pair )
    {
        // Only the first member with a matching name gets pair.Index as its season XP; the list is
        // re-sorted and a change raised either way.
        for (int i = 0; i < this.members.Length; i++)
        {
            ClanMemberEntry member = this.members[i].Member;
            if (member.Name == pair.Name)
            {
                member.SetSeasonXp( pair.Index );
                break;
            }
        }
        this.SortMembers();
        this.RaiseChanged();
    }
    public void SetViewMode( Mothership.ClanViewMode clanViewMode, string clanIdValue )
    {
        this.clanId = clanIdValue;
        this.viewMode = clanViewMode;
    }

    public override T GetData<T>( int index, int section )
    {
        // Returns default when the list is empty or T is any type other than
        // ClanMemberSortingData. An index out of range throws, because the array access is outside
        // the try.
        if (this.members.Length == 0)
        {
            return default( T );
        }
        T result = default( T );
        if (typeof( T ) == typeof( ClanMemberSortingData ))
        {
            ClanMemberSortingData data = this.members[index];
            try
            {
                result = ( T )Convert.ChangeType( data, typeof( T ) );
            }
            catch
            {
                result = default( T );
            }
        }
        return result;
    }

    public override void WaitForService( Action onEmpty, Action<ServiceBehaviour> onError )
    {
        // In NoClan mode onEmpty runs at once, before the service routine starts.
        if (this.viewMode == Mothership.ClanViewMode.NoClan)
        {
            onEmpty();
        }
        TaskRunner.Instance.Run( this.RunService( onEmpty, onError ) );
    }

    public override IEnumerator WaitForService()
    {
        IEnumerator inner = this.LoadClan();
        yield return inner;
        // The routine reads inner.Current after the runner has driven LoadClan, so it holds the
        // last value LoadClan yielded, which is a ServiceBehaviour when a task failed.
        if (inner.Current is ServiceBehaviour)
        {
            ServiceBehaviour serviceBehaviour = ( ServiceBehaviour )inner.Current;
            ErrorReporter.pdf( serviceBehaviour );
        }
    }

    private IEnumerator LoadClan()
    {
        // Nothing to load without a clan; the routine ends without yielding anything.
        if (this.viewMode == Mothership.ClanViewMode.NoClan)
        {
            yield break;
        }
        IAnswerOnComplete<ClanDataAnswer> clanRequest;
        if (this.viewMode == Mothership.ClanViewMode.YourClan)
        {
            // Your own clan is requested through ISaveRequest with no id. Any other clan goes
            // through AnotherClanInfoRequest with the id from SetViewMode.
            clanRequest = this.serviceContext.Create<ISaveRequest>();
        }
        else
        {
            AnotherClanInfoRequest otherClanRequest = this.serviceContext.Create<AnotherClanInfoRequest>();
            otherClanRequest.Inject( this.clanId );
            clanRequest = otherClanRequest;
        }
        TaskService<ClanDataAnswer> clanTask = new TaskService<ClanDataAnswer>( clanRequest );
        yield return clanTask;
        if (!clanTask.succeeded)
        {
            yield return clanTask.behaviour;
            yield break;
        }
        // The roster request runs only after the clan answer succeeded, and its result becomes the
        // current clan before the scores are fetched.
        ClanDataRequest2 clanInfoRequest = this.serviceContext.Create<ClanDataRequest2>();
        TaskService<RosterList> clanInfoTask = new TaskService<RosterList>( clanInfoRequest );
        yield return clanInfoTask;
        if (!clanInfoTask.succeeded)
        {
            yield return clanInfoTask.behaviour;
            yield break;
        }
        this.currentClan = clanInfoTask.result;
        ClanDataAnswer clanData = clanTask.result;
        // The Elo request uses the member names from the clan answer, not the current members
        // array.
        string[] memberNames = new string[clanData.members.Length];
        for (int i = 0; i < clanData.members.Length; i++)
        {
            memberNames[i] = clanData.members[i].Name;
        }
        EloRequest rankRequest = this.requestFactory.Create<EloRequest>();
        rankRequest.Inject( memberNames );
        TaskService<Services.Web.Photon.PlayersElo> rankTask = new TaskService<Services.Web.Photon.PlayersElo>( rankRequest );
        yield return rankTask;
        if (!rankTask.succeeded)
        {
            yield return rankTask.behaviour;
            yield break;
        }
        this.ApplyClanData( clanData, rankTask.result.Ranked );
    }

    private IEnumerator RunService( Action onEmpty, Action<ServiceBehaviour> onError )
    {
        IEnumerator inner = this.WaitForService();
        yield return inner;
        // Unwraps one level: when the last value is itself an enumerator, that enumerator's
        // Current is checked instead.
        object item = inner.Current is IEnumerator ? ( ( IEnumerator )inner.Current ).Current : inner.Current;
        ServiceBehaviour behaviour = item as ServiceBehaviour;
        // A final value that is not a ServiceBehaviour means success, so the empty callback also signals a normal finish.
        if (behaviour == null)
        {
            onEmpty();
        }
        else
        {
            onError( behaviour );
        }
    }

    /// <summary>
    /// Replaced again by the next successful LoadClan.
    /// </summary>
    public void SetCurrentClan( RosterList clanInfo )
    {
        this.currentClan = clanInfo;
    }
    public RosterList GetCurrentClan()
    {
        return this.currentClan;
    }

    private void ApplyClanData( ClanDataAnswer clanData, Dictionary<string, double> playerRankings )
    {
        // Reset to Member. In your own clan it becomes the role of the entry whose name matches
        // the logged-in username, and the last match wins if several do; for other clans it stays
        // Member.
        this.currentRole = ClanRole.Member;
        bool isOwnClan = this.viewMode == Mothership.ClanViewMode.YourClan;
        if (isOwnClan)
        {
            for (int i = 0; i < clanData.members.Length; i++)
            {
                if (clanData.members[i].Name == Authentication.User.Instance().Username)
                {
                    this.currentRole = clanData.members[i].GetRole();
                }
            }
        }
        this.members = new ClanMemberSortingData[clanData.members.Length];
        for (int j = 0; j < clanData.members.Length; j++)
        {
            ClanMemberEntry clanMember = clanData.members[j];
            double ranking;
            // A member missing from the Elo reply gets -1, the same placeholder OnMembersChanged
            // uses.
            if (!playerRankings.TryGetValue( clanMember.Name, out ranking ))
            {
                ranking = -1.0;
            }
            this.members[j] = new ClanMemberSortingData( clanMember, this.currentRole, isOwnClan, ranking );

            // Rank-enabled members show a placeholder texture until OnAvatarLoaded swaps in the
            // loaded one.
            if (this.members[j].Member.GetRankInfo().IsEnabled)
            {
                this.members[j].SetAvatarTexture( AvatarUtilities.GetPlaceholderAvatar() );
                this.imageLoader.LoadTexture( ClanAction.Player, clanMember.Name );
            }
        }
        this.SortMembers();
        this.RaiseChanged();
    }

    private void SortMembers()
    {
        // Sorts in place, so the row indexes used by OnAvatarLoaded and GetData follow the sorted
        // order.
        Array.Sort<SocialServiceLayer.IClanMemberListSortingData>( this.members, this.comparer );
    }
}
