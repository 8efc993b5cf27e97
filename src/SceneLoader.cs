/*
 * Builds and runs the startup loading sequence. Two parallel batches of service requests run one
 * after the other, and when each batch finishes it moves the loading-screen slider, changes the
 * text and sends an analytics event. The target scene is loaded asynchronously only after both
 * batches complete. Every request given an answer shares one error callback, which StartLoading
 * creates once and keeps in a static field.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Svelto.DataStructures;
using Svelto.Tasks;
using Svelto.Tasks.Enumerators;
using Svelto.ServiceLayer;
using UnityEngine;
using UnityEngine.SceneManagement;

sealed class SceneLoader
{
    /// <summary>
    /// This is the scene loaded at the end of the sequence. As a public static field, other code
    /// can change it before OnEndSequence runs.
    /// </summary>
    public static string SceneName = StringLookup.Lookup(1458763058);

    /// <summary>
    /// Created on the first call to StartLoading and reused on later calls.
    /// </summary>
    static System.Action<ServiceBehaviour> onRequestError;

    /// <summary>
    /// Returns a serial collection that is not yet started: step one is the short-service batch and
    /// step two is the long-service batch, with the requests inside each batch running in parallel.
    /// </summary>
    public static SerialTaskCollection CreatePreloadTasks(Action<ServiceBehaviour> error, bool loadMenuScene, GenericLoadingScreen loadingScreen)
    {
        IServiceRequestFactory serviceFactory = new ShipCombatInstaller();
        ServiceContext relationsFactory = new ServiceRelationsFactory();

        var longServices = new SerialTaskCollection();

        if (loadingScreen != null) loadingScreen.text = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458763046));

        // Short services
        ParallelTaskCollection shortServices = new ParallelTaskCollection();

        // Each request gets a ServiceAnswer with a null success handler and the shared error
        // handler, so no results are consumed here.
        shortServices.Add(((IAnswerOnComplete<ReadOnlyDictionary<CubeTypeID, ItemDefinition2>>)serviceFactory.Create<CubeTypesRequest>()).SetAnswer(new ServiceAnswer<ReadOnlyDictionary<CubeTypeID, ItemDefinition2>>(null, error)) as ITask);

        shortServices.Add(serviceFactory.Create<LoadPagesRequest>().SetAnswer(new ServiceAnswer<ReadOnlyDictionary<uint, PageInfo>>(null, error)) as ITask);

        shortServices.Add(serviceFactory.Create<LoadPremiumRequest>().SetAnswer(new ServiceAnswer<TallyCounts>(null, error)) as ITask);

        shortServices.Add(serviceFactory.Create<GetCombatGainsRequest>().SetAnswer(new ServiceAnswer<TimedState>(null, error)) as ITask);

        shortServices.Add(serviceFactory.Create<ConfigService>().SetAnswer(new ServiceAnswer<ColorTable>(null, error)) as ITask);

        shortServices.Add(serviceFactory.Create<BalanceRequest>().SetAnswer(new ServiceAnswer<TimingData>(null, error)) as ITask);

        shortServices.Add(serviceFactory.Create<IPhotonRequest3>().SetAnswer(new ServiceAnswer<CurveData>(null, error)) as ITask);

        shortServices.Add(serviceFactory.Create<CubeRaritiesRequest>().SetAnswer(new ServiceAnswer<ReadOnlyDictionary<uint, CubeRarityData>>(null, error)) as ITask);

        shortServices.Add(((IAnswerOnComplete<IDictionary<int, WeaponStatsData>>)serviceFactory.Create<IStatsRequest>()).SetAnswer(new ServiceAnswer<IDictionary<int, WeaponStatsData>>(null, error)) as ITask);

        shortServices.Add(serviceFactory.Create<ConfigRequest>().SetAnswer(new ServiceAnswer<ConfigAnswer>(null, error)) as ITask);

        // Requests from the relations factory, and the ones added without SetAnswer, are given no
        // error callback here.
        shortServices.Add(((IServiceRequestFactory)relationsFactory).Create<FriendListRequest2>() as ITask);

        shortServices.Add((ITask)serviceFactory.Create<IUpdateRequest>());

        shortServices.Add((ITask)serviceFactory.Create<GetRemapInputResourcesRequest>());

        shortServices.Add(serviceFactory.Create<LoadLayoutRequest>().SetAnswer(new ServiceAnswer<SerializedSnapshot>(null, error)) as ITask);

        shortServices.Add(serviceFactory.Create<LoadStatsRequest>().SetAnswer(new ServiceAnswer<CounterSet>(null, error)) as ITask);

        shortServices.Add(serviceFactory.Create<LoginRequest3>().SetAnswer(new ServiceAnswer<ScoreSnapshot>(null, error)) as ITask);

        shortServices.Add((ITask)serviceFactory.Create<ICompletable2>());

        shortServices.Add((ITask)((IServiceRequestFactory)relationsFactory).Create<ISaveRequest>());

        // Adding the short batch first means it completes before the long batch begins.
        longServices.Add(shortServices);

        // Runs once every short request has completed: the bar moves to a third, an analytics
        // event is sent and the status text changes.
        shortServices.onComplete += delegate()
        {
            SetProgress(loadingScreen, 0.33f);
            AnalyticsEvents.SendGameLoading(StringLookup.Lookup(1458763160));
            if (loadingScreen != null)
                loadingScreen.text = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458763140)); 
        }; 


        //// Long services
        ParallelTaskCollection gameAndImages = new ParallelTaskCollection();

        gameAndImages.Add(serviceFactory.Create<GetCriticalAssetsRequest>().SetAnswer(new ServiceAnswer<Dictionary<uint, uint>>(null, error)) as ITask);

        gameAndImages.Add(serviceFactory.Create<LevelThresholdsRequest>().SetAnswer(new ServiceAnswer<IDictionary<uint, uint>>(null, error)) as ITask);

        gameAndImages.Add(serviceFactory.Create<FallbackImageDefinitionsRequest>().SetAnswer(new ServiceAnswer<long>(null, error)) as ITask);

        gameAndImages.Add(serviceFactory.Create<RefreshRequest>().SetAnswer(new ServiceAnswer<CooldownState>(null, error)) as ITask);

        longServices.Add(gameAndImages);

        // The end of the second stage sets the bar to two thirds; the final full value comes from
        // StartLoading.
        gameAndImages.onComplete += delegate
        {
            SetProgress(loadingScreen, 0.66f);
            AnalyticsEvents.SendGameLoading(StringLookup.Lookup(1458763233));
            if (loadingScreen != null)
                loadingScreen.text = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458763213)); 
        };

        return longServices;
    }

    /// <summary>
    /// loadingScreen is dereferenced directly here and in SetProgress, so it must not be null.
    /// </summary>
    public static ITaskRoutine StartLoading(bool loadMenuScene, GenericLoadingScreen loadingScreen)
    {
        Utility.Console.Log(StringLookup.Lookup(1458763009));

        try
        {
            AnalyticsEvents.SendGameLoading(StringLookup.Lookup(1458763112));

            ITaskRoutine loadingSequenceRoutine = null;
            if (onRequestError == null)
            {
                // The callback logs an error and then throws an exception carrying the service's
                // errorBody from inside the callback.
                onRequestError = (msg) =>
                {
                    Utility.Console.LogError(StringLookup.Lookup(1458762924));
                    throw new System.Exception(msg.errorBody);
                };
            }

            Action<ServiceBehaviour> error = onRequestError;

            if (loadingScreen.slider != null)
            {
                loadingScreen.slider.gameObject.SetActive(true);
            }

            // Full Loading Sequence
            ParallelTaskCollection LoadingSequence = new ParallelTaskCollection();

            ParallelTaskCollection FirstFrameAwaitingTasks = new ParallelTaskCollection();
            SerialTaskCollection ServicesLoadingStart = new SerialTaskCollection();

            SerialTaskCollection _dataLoader = CreatePreloadTasks(error, loadMenuScene, loadingScreen);

            // Progress is reset before the tasks start, so the bar goes 0, 0.33 and 0.66, then 1
            // when the data loader completes.
            SetProgress(loadingScreen, 0f); // Reset the Progress bar 
            _dataLoader.onComplete += delegate
            {
                SetProgress(loadingScreen, 1);
            };

            // The data loader sits inside a parallel collection that is step one of a serial
            // collection. OnEndSequence is step two, so it runs only after every service batch has
            // finished.
            FirstFrameAwaitingTasks.Add(_dataLoader);
            ServicesLoadingStart.Add(FirstFrameAwaitingTasks);
            ServicesLoadingStart.Add(OnEndSequence(loadingScreen));

            LoadingSequence.Add(ServicesLoadingStart);

            // The routine is allocated and started straight away, so the caller receives it
            // already running.
            loadingSequenceRoutine = TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumerator(LoadingSequence);
            loadingSequenceRoutine.Start();

            return loadingSequenceRoutine;
        }
        catch (System.Exception e)
        {
            // Any exception raised while building and starting the sequence is rethrown wrapped,
            // with the original kept as the inner exception.
            throw new System.Exception(StringLookup.Lookup(1458763081), e);
        }
    }

    /// <summary>
    /// Updates the slider only when one is assigned; the screen itself is not null-checked.
    /// </summary>
    static void SetProgress(GenericLoadingScreen loadingScreen, float value)
    {
        if (loadingScreen.slider != null)
        {
            loadingScreen.slider.value = value;
            loadingScreen.slider.ForceUpdate();
        }
    }

    /// <summary>
    /// Sets the final status text, starts the asynchronous load of SceneName and yields the
    /// operation to the task runner.
    /// </summary>
    static IEnumerator OnEndSequence(GenericLoadingScreen loadingScreen)
    {
        loadingScreen.text = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458763186));
        AsyncOperation waiter = SceneManager.LoadSceneAsync(SceneName);
        yield return waiter;
        
    }
}
