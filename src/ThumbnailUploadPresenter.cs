/*
 * Drives robot uploads from the garage. At startup it loads the player's uploaded count and limit,
 * cube rarity data and a slot limit. When an upload is requested, it runs a series of checks and
 * shows the first failing one as an error; if all pass, it renders a thumbnail and opens the
 * submission dialog. Confirming the dialog sends the upload request, whose answer either raises
 * the count or shows an error. The trigger view, submission view and thumbnail creator come
 * through setters and must be set before an upload is requested.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mothership;
using Mothership.Garage.Thumbnail;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class ThumbnailUploadPresenter : IInitialize, IClanScreenController {
    public Action<bool> DialogVisibilityChanged;
    private IDictionary<uint, CubeRarityData> cubeRarities;
    private uint uploadLimit;
    private uint uploadedCount;
    private uint slotLimit;
    private RobotSubmissionView submissionView;
    private Texture2D thumbnail;
    private ThumbnailCreator thumbnailCreator;
    private TriggerUploadView triggerUploadView;

    [Inject]
    internal GarageMediator ProfileService { private get; set; }
    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }
    [Inject]
    internal LoadingScreenController LoadingOverlay { private get; set; }
    [Inject]
    internal NetworkEvents TaskRunner { private get; set; }
    [Inject]
    internal RobotShopDialogPresenter Notifier { private get; set; }
    [Inject]
    internal StartupFlow Eligibility { private get; set; }
    [Inject]
    internal IVoxelGrid CubeProvider { private get; set; }
    [Inject]
    internal WeaponReorderController CatalogService { private get; set; }
    [Inject]
    internal CubeCatalog RarityResolver { private get; set; }

    void IInitialize.OnDependenciesInjected() {
        // Starts the loading coroutine without waiting for it, so checks that run before it
        // finishes see default values, such as a zero limit.
        global::TaskRunner.Instance.Run(new Func<IEnumerator>(LoadUploadData));
        TaskRunner.AddJoinedHandler(delegate {
            // Each join handler call takes one off the uploaded count; it stops at zero so the
            // unsigned value does not wrap to its maximum and block uploads.
            if (uploadedCount > 0u) {
                uploadedCount--;
            }
        });
    }

    /// <summary>
    /// Runs three requests one after another, each showing the loading overlay while it waits. A
    /// failed request leaves its field unchanged. For example, if the profile request fails,
    /// uploadLimit stays at 0, and every upload request then stops at the limit check, since any
    /// count is at least 0.
    /// </summary>
    private IEnumerator LoadUploadData() {
        ISessionIdsRequest profileRequest = RequestFactory.Create<ISessionIdsRequest>();
        TaskService<SessionIds> profileTaskService = new TaskService<SessionIds>(profileRequest);
        yield return new TaskWaitSequence(profileTaskService,
            () => LoadingOverlay.Show(StringLookup.Lookup(1458707160), false),
            () => LoadingOverlay.Hide(StringLookup.Lookup(1458707160))).GetEnumerator();
        if (profileTaskService.succeeded) {
            uploadedCount = profileTaskService.result.GetUploadedCount();
            uploadLimit = profileTaskService.result.GetUploadLimit();
        }

        CubeRaritiesRequest cubeRaritiesRequest = RequestFactory.Create<CubeRaritiesRequest>();
        TaskService<Svelto.DataStructures.ReadOnlyDictionary<uint, CubeRarityData>> cubeRaritiesTask =
            new TaskService<Svelto.DataStructures.ReadOnlyDictionary<uint, CubeRarityData>>(cubeRaritiesRequest);
        yield return new TaskWaitSequence(cubeRaritiesTask,
            () => LoadingOverlay.Show(StringLookup.Lookup(1458707160), false),
            () => LoadingOverlay.Hide(StringLookup.Lookup(1458707160))).GetEnumerator();
        if (cubeRaritiesTask.succeeded) {
            // Stored as an IDictionary for GetIllegalCubes, which looks up each selected cube's
            // type ID in it.
            cubeRarities = (IDictionary<uint, CubeRarityData>)cubeRaritiesTask.result;
        }

        GarageSlotLimitRequest slotsRequest = RequestFactory.Create<GarageSlotLimitRequest>();
        TaskService<HashtableValueReader> slotsTask = new TaskService<HashtableValueReader>(slotsRequest);
        yield return new TaskWaitSequence(slotsTask,
            () => LoadingOverlay.Show(StringLookup.Lookup(1458707160), false),
            () => LoadingOverlay.Hide(StringLookup.Lookup(1458707160))).GetEnumerator();
        if (slotsTask.succeeded) {
            slotLimit = (uint)slotsTask.result.value;
        }
    }

    /// <summary>
    /// Re-renders into the current thumbnail and then runs the full upload checks, which may open
    /// the dialog again.
    /// </summary>
    public void RefreshAndValidate() {
        RefreshThumbnail();
        OnUploadRequested();
    }

    public void SetTriggerView(TriggerUploadView view) {
        triggerUploadView = view;
        triggerUploadView.OnTriggerUploadRequestedEvent += OnUploadRequested;
    }

    public void SetSubmissionView(RobotSubmissionView view) {
        submissionView = view;
        submissionView.OnUploadConfirmedEvent += OnUploadConfirmed;
    }

    public void SetThumbnailCreator(ThumbnailCreator creator) {
        thumbnailCreator = creator;
    }

    /// <summary>
    /// Checks run in a fixed order, and the first failure ends the request: pending amount, upload
    /// limit, two startup states, then cubes that cannot be obtained. Example: with 3 uploaded
    /// against a limit of 3, 3 &gt;= 3 stops at the limit error. Startup states other than the two
    /// listed fall through to the cube check.
    /// </summary>
    private void OnUploadRequested() {
        bool hasPending = ProfileService.GetPendingAmount() != 0u;
        if (hasPending) {
            triggerUploadView.ShowUploadError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458724463)));
            return;
        }

        bool limitReached = uploadedCount >= uploadLimit;
        if (limitReached) {
            triggerUploadView.ShowUploadError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458724417)));
            return;
        }

        var itemsValidationResult = Eligibility.GetStartupState();

        switch (itemsValidationResult) {
            case StartupFlow.StartupState.AlertDownsizeRecommandation: {
                triggerUploadView.ShowUploadError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458725275)));
                return;
            }
            case StartupFlow.StartupState.AlertNeedMoreRacer: {
                triggerUploadView.ShowUploadError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458725374)));
                return;
            }
        }

        var uncraftedCubes = GetIllegalCubes();
        if (uncraftedCubes.Count > 0) {
            Notifier.ShowIllegalCubeUploadDialog(uncraftedCubes,
                StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458725332)));
            return;
        }

        ShowSubmissionDialog();
    }

    /// <summary>
    /// Allocates a new thumbnail each time the dialog opens, renders into it, and shows it with the
    /// garage name and the slot limit loaded at startup.
    /// </summary>
    private void ShowSubmissionDialog() {
        thumbnail = thumbnailCreator.AllocateNewThumbnail();
        thumbnailCreator.RenderThumbnail(ThumbnailCreator.TemplateThumbnailType.RobotListThumbnail, true);
        submissionView.Show(ProfileService.GetGarageName(), thumbnail, slotLimit);
        SafeEvent.SafeRaise(DialogVisibilityChanged, true);
    }

    /// <summary>
    /// The overlay shown here is hidden by whichever answer callback runs. The request carries the
    /// current slot, the given name and description, and the latest thumbnail.
    /// </summary>
    private void OnUploadConfirmed(string robotName, string description) {
        LoadingOverlay.Show(StringLookup.Lookup(1458707160), false);
        ItemInfo2 uploadInfo =
            new ItemInfo2((int)ProfileService.GetCurrentSlot(), robotName, description, thumbnail);
        IScreenshotRequest garageSubmitRobotService = RequestFactory.Create<IScreenshotRequest, ItemInfo2>(uploadInfo);
        garageSubmitRobotService.SetAnswer(
            new ServiceAnswer<bool>(OnUploadResponse, OnUploadFailed));
        garageSubmitRobotService.Execute();
    }

    private void RefreshThumbnail() {
        thumbnailCreator.RenderThumbnail(ThumbnailCreator.TemplateThumbnailType.RobotListThumbnail, true);
        submissionView.UpdateThumbnailTexture(thumbnail);
    }

    /// <summary>
    /// A successful answer raises the count used by the limit check, while a false answer shows an
    /// error dialog built from three strings. Analytics are sent in both cases.
    /// </summary>
    private void OnUploadResponse(bool success) {
        if (success) {
            uploadedCount++;
        } else {
            string str = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458746903));
            string str2 = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458725170));
            string str3 = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550));
            ErrorReporter.pdg(
                new DialogOptions(str, str2, str3), null, true);
        }

        LoadingOverlay.Hide(StringLookup.Lookup(1458707160));
        AnalyticsEvents.SendRobotUploaded(ProfileService.GetSlotScore(), ProfileService.GetCategories(), CatalogService.GetReorderList().GetItemCategories());
    }

    private void OnUploadFailed(ServiceBehaviour serviceBehaviour) {
        LoadingOverlay.Hide(StringLookup.Lookup(1458707160));
        ErrorReporter.pdf(serviceBehaviour);
    }

    /// <summary>
    /// Collects selected cubes whose rarity data says they are neither in a crate nor forgeable,
    /// with one entry per cube type. The first cube of a type creates an entry with 1 in cubeId;
    /// each further cube reads that entry, raises it by one and stores it back. Two such cubes of
    /// one type therefore give an entry holding 2.
    /// </summary>
    private List<LootCubeData> GetIllegalCubes() {
        var dictionary = new Dictionary<CubeTypeID, LootCubeData>();
        foreach (CubeEntity cube in CubeProvider.GetSelectedObjects()) {
            var cubeType = cube.GetCubeData().cubeType;
            CubeTypeData cubeTypeData =
                RarityResolver.GetCubeTypeData(cubeType);
            CubeRarityData cubeRarityData = cubeRarities[cubeType.ID];

            if (!cubeRarityData.inCrate && !cubeRarityData.canBeForged) {
                if (dictionary.ContainsKey(cubeType)) {
                    var cubeRarity =
                        dictionary[cubeType];
                    cubeRarity.cubeId++;
                    dictionary[cubeType] = cubeRarity;
                } else {
                    dictionary[cubeType] = new LootCubeData(1U, cubeRarityData.rarity,
                        StringTableBase<StringTable>.Instance.GetString(cubeTypeData.nameStrKey));
                }
            }
        }

        var list = new List<LootCubeData>();
        list.AddRange(dictionary.Values);
        return list;
    }

    /// <summary>
    /// Does nothing unless the submission dialog's GameObject is active, so listeners receive false
    /// only when a shown dialog is dismissed.
    /// </summary>
    public void Close() {
        if (submissionView.gameObject.activeSelf) {
            submissionView.DismissDialog();
            SafeEvent.SafeRaise(DialogVisibilityChanged, false);
        }
    }
}
