/*
 * Checks that two input buttons are bound, then shows a loading notice and runs five tasks one
 * after another: a config request, an index request, a profile request, a profile request answered
 * with GameSetupData, and a wait. Each request task sets its own flag when it finishes or answers.
 * The last task polls those flags every frame until one is set, then hides the notice and starts
 * test mode. If a button is unbound, a dialog names it and nothing else runs.
 */
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using System.Collections;

sealed class LoginCommand : ICommand
{
    [Inject]
    internal WorldSwitchController LoadingScreen
    {
        private get { return loadingScreen; }
        set { loadingScreen = value; }
    }

    [Inject]
    internal IServiceRequestFactory ServiceRequestFactory
    {
        private get { return serviceRequestFactory; }
        set { serviceRequestFactory = value; }
    }

    [Inject]
    internal LoadingScreenController Notifications
    {
        private get { return notifications; }
        set { notifications = value; }
    }

    [Inject]
    InfoDialogComponent InfoDialog
    {
        get { return infoDialog; }
        set { infoDialog = value; }
    }

    public void Execute()
    {
        if (!CheckRequirementsFulfilled(InfoDialog))
            return;

        Notifications.Show(StringLookup.Lookup(1458725387), false);

        // The collection starts each task only after the one before it finishes, in the order
        // added.
        SerialTaskCollection serialTaskCollection = new SerialTaskCollection();

        serialTaskCollection.Add(LoadConfig());

        serialTaskCollection.Add(CreateIndexRequest());

        serialTaskCollection.Add(LoadProfile());

        serialTaskCollection.Add(CreateProfileUintRequest());

        serialTaskCollection.Add(WaitForReadiness());

        TaskRunner.Instance.Run(serialTaskCollection);
    }

    IEnumerator LoadConfig()
    {
        var configRequest = ServiceRequestFactory.Create<ICommandRequest>();
        configRequest.Inject(new CubePermissions(true, false, false));
        var taskService = new TaskService(configRequest);
        yield return taskService;
        // Set once the task service completes and control returns here.
        configLoaded = true;
    }

    ITask CreateIndexRequest()
    {
        var indexRequest = ServiceRequestFactory.Create<IUpdateTutorialStageRequest>();
        // The answered value is ignored: any successful answer sets the flag, and errors go to
        // ErrorReporter.pdf.
        indexRequest.SetAnswer(new ServiceAnswer<bool>(OnIndexRequestAnswered, ErrorReporter.pdf));
        indexRequest.Inject(new ItemIndex2(0));
        return indexRequest as ITask;
    }

    IEnumerator WaitForReadiness()
    {
        while (true)
        {
            // Any one flag is enough to end the wait.
            if (configLoaded || indexRequestAnswered || profileUintReceived || profileLoaded)
            {
                Notifications.Hide(StringLookup.Lookup(1458725387));

                LoadingScreen.StartTestMode();

                // One more frame passes after test mode starts before this task ends.
                yield return null;

                yield break;
            }
            yield return null;
        }
    }

    ITask CreateProfileUintRequest()
    {
        var profileRequest = ServiceRequestFactory.Create<IProfileRequestUint>();
        profileRequest.SetAnswer(new ServiceAnswer<GameSetupData>(delegate
        {
            profileUintReceived = true;
        }, ErrorReporter.pdf));
        return profileRequest;
    }

    IEnumerator LoadProfile()
    {
        var profileRequest = ServiceRequestFactory.Create<aya>();
        var taskService = new TaskService(profileRequest);
        yield return taskService;
        profileLoaded = true;
    }

    /// <summary>
    /// On a missing binding, formats the button's name into a localized message, shows it and
    /// returns false, so Execute stops before any request is made.
    /// </summary>
    static bool CheckRequirementsFulfilled(InfoDialogComponent dialog)
    {
        var missingItems = string.Empty;

        if (!CmdRequirementsFulfilled(ref missingItems))
        {
            var dialogOptions = new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458725503)), string.Format(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458725466)), missingItems));
            dialog.Show(dialogOptions);

            return false;
        }
        return true;
    }

    /// <summary>
    /// Buttons are checked in a fixed order, and only the first missing one is reported through the
    /// ref argument.
    /// </summary>
    static bool CmdRequirementsFulfilled(ref string missingItem)
    {
        if (!IsButtonBound(StringLookup.Lookup(1458759012)))
        {
            missingItem = StringLookup.Lookup(1458759012);
            return false;
        }

        if (!IsButtonBound(StringLookup.Lookup(1458759143)))
        {
            missingItem = StringLookup.Lookup(1458759143);
            return false;
        }

        return true;
    }

    static bool IsButtonBound(string buttonName)
    {
        string keyLabel = PlayerInputService.GetInstance().GetButtonKeyLabel(buttonName);
        // A button counts as bound when its key label is neither null nor empty.
        if (string.IsNullOrEmpty(keyLabel))
            return false;

        return true;
    }

    void OnIndexRequestAnswered(bool answer)
    {
        indexRequestAnswered = true;
    }

    WorldSwitchController loadingScreen;

    IServiceRequestFactory serviceRequestFactory;

    LoadingScreenController notifications;

    InfoDialogComponent infoDialog;

    bool profileUintReceived;

    bool profileLoaded;

    bool configLoaded;

    bool indexRequestAnswered;
}
