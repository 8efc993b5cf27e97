/*
 * Builds one machine for each record in the injected repository and keeps the results by name and
 * in a list. Once the framework is initialized, it sends a score request and starts a coroutine
 * that loads one record per frame. Each record becomes a model with cube states and a simulation
 * order and is then built. The local player's machine comes from BuildPlayerMachine; others come
 * from the overridable preview build and also get a raycast component and a one-frame
 * hide-and-show. The per-machine listeners fire after each build, the load-completed listeners
 * fire at the end, and only then is isLoaded set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal partial class MachineLoader : IWaitForFrameworkInitialization
{
    private Action _onLoadCompleted = delegate { };
    private Action _onMachineLoaded = delegate { };
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so two records with the same name stop the load at
    /// the second.
    /// </summary>
    private Dictionary<string, WeaponSessionData> _machinesByName = new Dictionary<string, WeaponSessionData>();
    private Dictionary<string, WeaponSessionData> _optionalMachines = new Dictionary<string, WeaponSessionData>();
    private List<WeaponSessionData> _machines = new List<WeaponSessionData>();
    public int loadProgress;
    public bool isLoaded;
    private ScoreSnapshot _scores;

    [Inject]
    public IServiceRequestFactory RequestFactory { protected get; set; }

    [Inject]
    public MachineFactory MachineAssembler { protected get; set; }

    [Inject]
    public CubeObjectProvider AppConfig { protected get; set; }

    [Inject]
    public IMonoBehaviourFactory MonoBehaviourFactory { protected get; set; }

    [Inject]
    public VisibilitySettingsHolder MachineRegistry { protected get; set; }

    [Inject]
    public UserStatsProvider MachineRepository { protected get; set; }

    [Inject]
    public CameraAlignmentTracker CatalogService { protected get; set; }

    public void AddLoadCompletedListener(Action listener)
    {
        _onLoadCompleted += listener;
    }

    public void RemoveLoadCompletedListener(Action listener)
    {
        _onLoadCompleted -= listener;
    }

    public void AddMachineLoadedListener(Action listener)
    {
        _onMachineLoaded += listener;
    }

    public void RemoveMachineLoadedListener(Action listener)
    {
        _onMachineLoaded -= listener;
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown name; TryGetMachine returns null instead, but
    /// reads the separate optional dictionary.
    /// </summary>
    public WeaponSessionData GetMachine(string name)
    {
        return _machinesByName[name];
    }

    public WeaponSessionData TryGetMachine(string name)
    {
        if (!_optionalMachines.ContainsKey(name))
        {
            return null;
        }
        return _optionalMachines[name];
    }

    /// <summary>
    /// Linear scan that returns the first machine with a matching ShotIndex, or null if none
    /// matches.
    /// </summary>
    public WeaponSessionData GetMachine(int shotIndex)
    {
        for (int i = 0; i < _machines.Count; i++)
        {
            if (_machines[i].ShotIndex == shotIndex)
            {
                return _machines[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the loader's own list, so changes made by a caller are seen here too.
    /// </summary>
    public List<WeaponSessionData> GetMachineList()
    {
        return _machines;
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        // The score request goes out before loading starts; its answer is kept in _scores and
        // passed to every machine build.
        RequestScores();
        TaskRunner.Instance.Run(new Func<IEnumerator>(LoadMachines));
    }

    private IEnumerator LoadMachines()
    {
        List<PlayerRecord> machineList = MachineRepository.ToList();
        int total = machineList.Count;
        int processed = 0;
        for (int index = 0; index < machineList.Count; index++)
        {
            PlayerRecord currentRecord = machineList[index];
            LoadMachine(currentRecord);
            _onMachineLoaded();
            processed++;
            loadProgress = processed / total;
            // Yielding after each record spreads the builds over frames, one machine per frame.
            yield return null;
        }
        // Completion listeners run while isLoaded is still false.
        _onLoadCompleted();
        isLoaded = true;
    }

    private void LoadMachine(PlayerRecord record)
    {
        string name = record.Name;
        Utility.Console.Log(StringLookup.Lookup(1458765383) + name);
        WeaponSessionData data = new WeaponSessionData();
        data.Model = new MachineModel(record.Data);
        data.Model.ApplyCubeStates(record.GetPayload());
        data.OrderSimulation = record.GetSimulation();
        SetupMachine(name, data, true);
        // Every loaded machine starts inactive and stays hidden until other code activates its
        // root.
        data.Root.SetActive(false);
        _machinesByName.Add(name, data);
        _machines.Add(data);
    }

    private void SetupMachine(string name, WeaponSessionData data, bool fromRecord)
    {
        ConnectionLinker linker = null;
        RigidbodyStripper stripper = null;
        data.Hits = new List<RigidbodyStripper>();
        // The record name is compared exactly with the signed-in user's name to decide which build
        // path to take.
        bool isLocalPlayer = name == Authentication.User.Instance().Username;
        if (!isLocalPlayer)
        {
            data = BuildRemoteMachine(name, data, out linker, out stripper);
        }
        else
        {
            MachineAssembler.BuildPlayerMachine(ref data, fromRecord, out linker, out stripper, _scores);
        }
        // Hits holds this one stripper, so FinishMachineSetup's Hits[0] is that stripper.
        data.Hits.Add(stripper);
        data.Root = stripper.rootObject;
        data.Wielder = linker.boundsBuilder;
        data.Stats = linker.hitEffectPool;
        InitialiseMachineSides(data.Muzzles);
        if (!isLocalPlayer)
        {
            FinishMachineSetup(data);
        }
        else
        {
            // The local player's machine gets no raycast component and no visibility toggle.
            data.Raycaster = null;
        }
    }

    protected virtual void FinishMachineSetup(WeaponSessionData data)
    {
        data.Raycaster = AddWeaponRaycast(data.Hits[0].cachedBody.transform);
        TaskRunner.Instance.Run(ToggleVisibility(data.Hits));
    }

    protected virtual WeaponSessionData BuildRemoteMachine(string name, WeaponSessionData data, out ConnectionLinker linker, out RigidbodyStripper stripper)
    {
        MachineAssembler.BuildPreviewMachine(ref data, Vector3.zero, Quaternion.identity, out linker, out stripper, _scores);
        return data;
    }

    /// <summary>
    /// Hides a freshly built remote machine for one frame and shows it again, so it appears with
    /// its parts already in place.
    /// </summary>
    private IEnumerator ToggleVisibility(List<RigidbodyStripper> hits)
    {
        for (int i = 0; i < hits.Count; i++)
        {
            hits[i].rootObject.SetActive(false);
        }
        yield return null;
        for (int i = 0; i < hits.Count; i++)
        {
            hits[i].rootObject.SetActive(true);
        }
    }

    private WeaponRaycast AddWeaponRaycast(Transform target)
    {
        // AddComponent adds a new component on every call, even if one is already present.
        return target.gameObject.AddComponent<WeaponRaycast>();
    }

    private void InitialiseMachineSides(FasterList<Transform> muzzles)
    {
        MachineSideInitialiser initialiser = new MachineSideInitialiser();
        initialiser.InitialiseMachine(muzzles);
    }

    private void RequestScores()
    {
        LoginRequest3 request = RequestFactory.Create<LoginRequest3>();
        // The answer goes to OnScoresReceived on success and to OnRequestFailed otherwise.
        request.SetAnswer(new ServiceAnswer<ScoreSnapshot>(OnScoresReceived, OnRequestFailed)).Execute();
    }

    private void OnScoresReceived(ScoreSnapshot scores)
    {
        _scores = scores;
    }

    private static void OnRequestFailed(ServiceBehaviour behaviour)
    {
        // On failure _scores keeps its previous value, which is null if no answer has ever
        // arrived.
        ErrorReporter.pdf(behaviour);
    }
}
