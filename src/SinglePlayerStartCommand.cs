/*
 * Starts a practice match. After the startup check passes, it shows a loading screen and runs
 * seven service requests in parallel. It then runs an AI load request and a profile request in
 * series, and starts the match when all are done. The avatar and clan answers write into
 * _loadParameters, which LoadAi reads only after the parallel stage, so the stage order matters. A
 * failure in any request except the clan lookup hides the loading screen, stops the whole routine
 * and shows an error dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Authentication;
using SinglePlayerServiceLayer;
using SocialServiceLayer;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class SinglePlayerStartCommand : Svelto.Command.ICommand
{
    private Svelto.Tasks.ITaskRoutine _taskRoutine;

    /// <summary>
    /// Shared between callbacks: the avatar and clan handlers fill it in during the parallel stage,
    /// and LoadAi passes it to the AI request.
    /// </summary>
    private SinglePlayerLoadTDMAIParameters _loadParameters = default(SinglePlayerLoadTDMAIParameters);

    [Svelto.IoC.Inject]
    public WorldSwitchController ServiceRequestCreatorProperty { private get; set; }

    [Svelto.IoC.Inject]
    public Svelto.Command.ICommandFactory CommandFactoryProperty { private get; set; }

    [Svelto.IoC.Inject]
    public SeasonRequestFactory SeasonRequestFactoryProperty { private get; set; }

    [Svelto.IoC.Inject]
    public PlayerIdSource PlayerIdSourceProperty { private get; set; }

    [Svelto.IoC.Inject]
    public LoadingScreenController LoadingScreenProperty { private get; set; }

    [Svelto.IoC.Inject]
    public StartupFlow StartupFlowProperty { private get; set; }

    [Svelto.IoC.Inject]
    public Svelto.ServiceLayer.IServiceRequestFactory ServiceRequestFactoryProperty { private get; set; }

    [Svelto.IoC.Inject]
    public ServiceRelationRegistry RelationRegistryProperty { private get; set; }

    [Svelto.IoC.Inject]
    public ScreenNavigator ScreenNavigatorProperty { private get; set; }

    [Svelto.IoC.Inject]
    public ServiceContext ServiceContextProperty { private get; set; }

    [Svelto.IoC.Inject]
    public GuiScreenService GuiScreenServiceProperty { private get; set; }

    public void Execute()
    {
        if (this.StartupFlowProperty.CheckStartup())
        {
            this.LoadingScreenProperty.Show(StringLookup.Lookup(1458718384), false);
            uint playerId;
            this.PlayerIdSourceProperty.GetPlayerId(out playerId);
            IPlayerStatsRequest2 statsRequest = this.ServiceRequestFactoryProperty.Create<IPlayerStatsRequest2>();
            // No success handler is set here. Failure goes to OnRequestFailed, which stops the
            // whole routine.
            statsRequest.SetAnswer(new ServiceAnswer<PlayerStats>(null, new Action<ServiceBehaviour>(this.OnRequestFailed)));
            HealthSettingsRequest healthRequest = this.ServiceRequestFactoryProperty.Create<HealthSettingsRequest>();
            // Its cached settings are cleared first, so the task collection fetches them anew.
            healthRequest.ClearCache();
            healthRequest.SetAnswer(new ServiceAnswer<AutoRegenHealthSettingsData>(null, new Action<ServiceBehaviour>(this.OnRequestFailed)));
            GetScoringConfigRequest scoringRequest = this.ServiceRequestFactoryProperty.Create<GetScoringConfigRequest>();
            scoringRequest.SetAnswer(new ServiceAnswer<StatsSnapshot2>(null, new Action<ServiceBehaviour>(this.OnRequestFailed)));
            IdListRequest idListRequest = this.ServiceRequestFactoryProperty.Create<IdListRequest>();
            idListRequest.SetAnswer(new ServiceAnswer<List<int>>(null, new Action<ServiceBehaviour>(this.OnRequestFailed)));
            IUpdateRequest updateRequest = this.ServiceRequestFactoryProperty.Create<IUpdateRequest>();
            updateRequest.SetAnswer(new ServiceAnswer<ProfileData2>(null, new Action<ServiceBehaviour>(this.OnRequestFailed)));
            // This request comes from the service context rather than the main request factory.
            ClanInfoRequest clanRequest = ((Svelto.ServiceLayer.IServiceRequestFactory)this.ServiceContextProperty).Create<ClanInfoRequest>();
            // A clan failure does not abort loading; OnClanInfoFailed falls back to the no-clan
            // path.
            clanRequest.SetAnswer(new ServiceAnswer<ClanInfo>(new Action<ClanInfo>(this.OnClanInfoReceived), new Action<ServiceBehaviour>(this.OnClanInfoFailed)));
            AvatarRequest avatarRequest = this.ServiceRequestFactoryProperty.Create<AvatarRequest>();
            avatarRequest.SetAnswer(new ServiceAnswer<FlagCountMessage>(new Action<FlagCountMessage>(this.OnAvatarReceived), new Action<ServiceBehaviour>(this.OnRequestFailed)));
            ParallelTaskCollection allTasksCollection = new ParallelTaskCollection();
            allTasksCollection.Add(statsRequest);
            allTasksCollection.Add(healthRequest);
            allTasksCollection.Add(scoringRequest);
            allTasksCollection.Add(idListRequest);
            allTasksCollection.Add(updateRequest);
            allTasksCollection.Add(avatarRequest);
            allTasksCollection.Add(clanRequest);
            IProfileRequestUint profileRequest = this.ServiceRequestFactoryProperty.Create<IProfileRequestUint>();
            profileRequest.SetAnswer(new ServiceAnswer<GameSetupData>(new Action<GameSetupData>(this.OnProfileReceived), new Action<ServiceBehaviour>(this.OnRequestFailed)));
            SerialTaskCollection fixedRoutine = new SerialTaskCollection();
            fixedRoutine.Add(allTasksCollection);
            // LoadAi is an iterator, so its body, including reading _loadParameters, runs only
            // when the serial collection reaches it, after every parallel request has answered.
            fixedRoutine.Add(this.LoadAi());
            fixedRoutine.Add(profileRequest);
            // Handlers are attached before the routine starts.
            fixedRoutine.onComplete += new Action(this.OnAllLoaded);
            // Kept in a field so OnRequestFailed can stop it. It is assigned before Start, so it
            // is set when any callback arrives.
            this._taskRoutine = TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumerator(fixedRoutine);
            this._taskRoutine.Start(null, null);
        }
    }

    private IEnumerator LoadAi()
    {
        SinglePlayerLoadRequest request = ((Svelto.ServiceLayer.IServiceRequestFactory)this.SeasonRequestFactoryProperty).Create<SinglePlayerLoadRequest>();
        ((IServiceRequest<SinglePlayerLoadTDMAIParameters>)request).Inject(this._loadParameters);
        request.SetAnswer(new ServiceAnswer<Dictionary<string, PlayerRecord>>(new Action<Dictionary<string, PlayerRecord>>(this.OnPlayersLoaded), new Action<ServiceBehaviour>(this.OnRequestFailed)));
        // Yielding the request hands it to the serial collection, which runs it before the profile
        // request.
        yield return request;
    }

    private void OnClanInfoFailed(ServiceBehaviour serviceBehaviour)
    {
        // Logs the error code as a SocialReason, then continues as if the user has no clan.
        Utility.Console.LogWarning(StringLookup.Lookup(1458718353) + (SocialReason)serviceBehaviour.errorCode);
        this.OnClanInfoReceived(null);
    }

    private void OnAvatarReceived(FlagCountMessage message)
    {
        // These values must be set before LoadAi runs, which the parallel stage ensures.
        this._loadParameters.avatarID = message.Amount;
        this._loadParameters.useCustomAvatar = message.IsEnabled;
    }

    private void OnClanInfoReceived(ClanInfo response)
    {
        // With no clan the dictionary stays empty, and ClanMembersRequest still runs with it.
        Dictionary<string, ClanInfo> dictionary = new Dictionary<string, ClanInfo>();
        if (response != null)
        {
            this._loadParameters.localUserClan = response.ClanName;
            // Only the local user is mapped, keyed by username, to a new ClanInfo carrying the
            // clan name.
            dictionary[User.Instance().Username] = new ClanInfo(response.ClanName, string.Empty, ClanType.Closed, 1);
        }
        ClanMembersRequest membersRequest = ((Svelto.ServiceLayer.IServiceRequestFactory)this.RelationRegistryProperty).Create<ClanMembersRequest>();
        membersRequest.Inject(new ReadOnlyDictionary<string, ClanInfo>(dictionary));
        membersRequest.Execute();
    }

    private void OnPlayersLoaded(Dictionary<string, PlayerRecord> players)
    {
        // The loaded players are passed on, read-only, to a clan stats request that runs at once.
        ClanStatsRequest statsRequest = ((Svelto.ServiceLayer.IServiceRequestFactory)this.RelationRegistryProperty).Create<ClanStatsRequest>();
        statsRequest.Inject(new ReadOnlyDictionary<string, PlayerRecord>(players));
        statsRequest.Execute();
    }

    private void OnAllLoaded()
    {
        // The match is started before the loading screen is hidden and shortcuts are re-enabled.
        this.StartMatch();
        this.LoadingScreenProperty.Hide(StringLookup.Lookup(1458718384));
        this.ScreenNavigatorProperty.SetShortCutsDisabled(false);
        this.GuiScreenServiceProperty.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
    }

    private void OnRequestFailed(ServiceBehaviour serviceBehaviour)
    {
        this.LoadingScreenProperty.Hide(StringLookup.Lookup(1458718384));
        // Stopping the routine keeps the later stages and OnAllLoaded from running after a
        // failure.
        this._taskRoutine.Stop();
        this.ShowError(serviceBehaviour.errorTitle, serviceBehaviour.errorBody);
    }

    private void ShowError(string errorTitle, string errorBody)
    {
        // The dialog shows the service's own error title and body with a localized button label.
        DialogOptions options = new DialogOptions(errorTitle, errorBody, Localization.Get(StringLookup.Lookup(1458748550), true));
        ErrorReporter.pdg(options, null, true);
    }

    private void StartMatch()
    {
        // The match uses practice mode and a loading message picked at random.
        MatchOptions matchOptions = new MatchOptions(this.ServiceRequestCreatorProperty.PickRandomLoadingMessage(), false, false, false, GameModeType.PraticeMode);
        this.CommandFactoryProperty.Build<SinglePlayerLoadCommand>().Inject(matchOptions).Execute();
    }

    private void OnProfileReceived(GameSetupData response)
    {
    }
}
