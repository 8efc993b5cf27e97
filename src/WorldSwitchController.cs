/*
 * Drives transitions between garage, build and simulation worlds. The public start and return
 * methods record target and previous modes in a static WorldState, then most launch a TaskRunner
 * coroutine that stops Fabric audio, disables input, shows a loading screen, waits for the shared
 * parallel update tasks and then either loads a scene or switches the GUI screen. Because
 * WorldState is static, modes, flags and the saved character pose are shared by every instance and
 * read by the static getters. Scene loads publish progress through GetLoadProgress and
 * IsSceneLoaded, while the mode-commit methods notify listeners added with AddModeChangedListener.
 */
using System;
using System.Collections;
using Svelto.IoC;
using UnityEngine;
using UnityEngine.SceneManagement;
using Svelto.Tasks;
using Svelto.Tasks.Enumerators;
using Svelto.Command;
using Svelto.Factories;


internal sealed class WorldSwitchController : WorldSwitchNotifier
{
	/// <summary>
	/// Progress reported by the scene's AsyncOperation, refreshed every frame in LoadScene and read
	/// through GetLoadProgress.
	/// </summary>
	private float         m_LoadingLevelProgress;
	/// <summary>
	/// Set to true once LoadScene's operation has finished.
	/// </summary>
	private bool          m_LoadingLevelDone;
	/// <summary>
	/// Guard for LoadScene: it is set when a load starts, and any LoadScene call made while it is
	/// true throws.
	/// </summary>
	private bool          m_LoadingLevel;

    /// <summary>
    /// Seconds ChangeScene waits before showing its loading screen, used only when its waitForDelay
    /// argument is false.
    /// </summary>
    public float LoadDelay;

    /// <summary>
    /// Candidate texts for PickRandomLoadingMessage, resolved through StringLookup when each
    /// instance is created.
    /// </summary>
    private string[] loadingMessages = new string[]
    {
        StringLookup.Lookup(1458828058),
        StringLookup.Lookup(1458771827),
        StringLookup.Lookup(1458771807),
        StringLookup.Lookup(1458771640),
        StringLookup.Lookup(1458771621),
        StringLookup.Lookup(1458771587)
    };

    /// <summary>
    /// Every loading coroutine yields on this collection, so pending update work finishes before
    /// the default scheduler is cleaned up and the next scene or mode starts.
    /// </summary>
    ParallelTaskCollection _updateTasks = new ParallelTaskCollection();

    /// <summary>
    /// Static, so the world state outlives any single controller and the static getters return the
    /// same values for every instance.
    /// </summary>
    private static WorldState properties = new WorldState();

	[Inject] public EnabledState InputController { private get; set; }
	[Inject] public ICommandFactory CommandFactory { private get; set; }
	[Inject] public WeaponTargetMap WorldService { private get; set; }
	[Inject] public IGameObjectFactory GameObjectFactory { private get; set; }
	[Inject] public GarageMediator LevelLoader { private get; set; }
    [Inject] public ScreenNavigator GuiManager { private get; set; }

    //event triggered when a mode switch occurs
    private event Action<WorldSwitchMode> OnModeChanged;

	public WorldSwitchController()
	{
	}

    public float GetLoadProgress()
    {
        return m_LoadingLevelProgress;
    }

    private void SetLoadProgress(float progress)
    {
        m_LoadingLevelProgress = progress;
    }

    public bool IsSceneLoaded()
    {
        return m_LoadingLevelDone;
    }

    private void SetSceneLoaded(bool loaded)
    {
        m_LoadingLevelDone = loaded;
    }

    public ParallelTaskCollection GetTasks()
    {
        return _updateTasks;
    }

    public WorldSwitchMode GetCurrentMode()
    {
        return properties.currentMode;
    }
    
    public WorldSwitchMode GetTargetMode()
    {
        return properties.targetMode;
    }
    
    public WorldSwitchMode GetPreviousMode()
    {
        return properties.previousMode;
    }
    
    public static string GetLoadingMessage()
    {
        return properties.loadingMessage;
    }
    
    /// <summary>
    /// True for either simulation mode, single or multiplayer.
    /// </summary>
    public bool IsTargetSimulation()
    {
        return (properties.targetMode == WorldSwitchMode.SimulationMP ||
                properties.targetMode == WorldSwitchMode.SimulationSP);
    }
    
    public bool IsPreviousSimulation()
    {
        return (properties.previousMode == WorldSwitchMode.SimulationMP ||
                properties.previousMode == WorldSwitchMode.SimulationSP);
    }

    public void AddModeChangedListener(Action<WorldSwitchMode> onModeChanged)
    {
        OnModeChanged += onModeChanged;
    }
    
    public void RemoveModeChangedListener(Action<WorldSwitchMode> onModeChanged)
    {
        OnModeChanged -= onModeChanged;
    }
    
    public static GameModeType GetGameMode()
    {
        return properties.gameMode;
    }

    public static bool IsMultiplayerTarget()
    {
        return properties.targetMode == WorldSwitchMode.SimulationMP;
    }

    public static bool IsOnline()
    {
        return properties.isOnline;
    }
    
    public static bool IsHosted()
    {
        return properties.isHosted;
    }

    public static bool IsRanked()
    {
        return properties.isRanked;
    }
    
    public static bool IsTestRun()
    {
        return properties.isTestRun;
    }

    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so the index runs from 0 to Length-1,
    /// which is 0 to 5 for the six messages.
    /// </summary>
    public string PickRandomLoadingMessage()
    {
        string message = loadingMessages[UnityEngine.Random.Range(0, loadingMessages.Length)];
        Utility.Console.Log(StringLookup.Lookup(1458771681) + message);
        return message;
    }

	/// <summary>
	/// Restores the pose saved by EnterGUI or SaveCameraPose onto the character, except on the
	/// first call, which only marks that later calls should restore it; it then commits the target
	/// mode and notifies listeners.
	/// </summary>
	public void ApplyModeSwitch()
    {
        if (properties.hasSavedPose)
        {
            // A CharacterMotorEx must be present in the scene at this point, because its pose is
            // set directly.
            CharacterMotorEx character = UnityEngine.Object.FindObjectOfType<CharacterMotorEx>();
            character.SetPreviousPositionOrientation(properties.savedPosition, properties.savedRotation);
        }
        else
        {
            properties.hasSavedPose = true;
        }

        properties.currentMode = properties.targetMode;
        SafeEvent.SafeRaise<WorldSwitchMode>(OnModeChanged, properties.currentMode);
    }
    
	/// <summary>
	/// Same commit and notification as ApplyModeSwitch, without touching the character pose.
	/// </summary>
	public void CompleteModeSwitch()
    {
        properties.currentMode = properties.targetMode;
        SafeEvent.SafeRaise<WorldSwitchMode>(OnModeChanged, properties.currentMode);
    }

    /// <summary>
    /// Final step of LoadLevel: it shows the build screen and sets the current mode directly rather
    /// than copying targetMode, then notifies listeners.
    /// </summary>
    public void SwitchToBuildMode()
    {
        GuiManager.ShowScreen(GuiScreens.BuildMode);
        properties.currentMode = WorldSwitchMode.BuildMode;
        SafeEvent.SafeRaise<WorldSwitchMode>(OnModeChanged, properties.currentMode);
    }

    void SwitchToGarageMode()
    {
        GuiManager.ShowScreen(GuiScreens.Garage);
        properties.currentMode = WorldSwitchMode.GarageMode;
        SafeEvent.SafeRaise<WorldSwitchMode>(OnModeChanged, properties.currentMode);
    }

    /// <summary>
    /// Returns to the mode that came before the current one. The target is read from previousMode
    /// before previousMode is overwritten, so with current BuildMode and previous GarageMode the
    /// target becomes GarageMode and previous becomes BuildMode.
    /// </summary>
    public void StartModeSwitch(bool isTesting)
    {
        properties.targetMode = GetReturnMode();
        properties.previousMode = properties.currentMode;
        TaskRunner.Instance.Run(ChangeScene(isTesting));
    }

    private static WorldSwitchMode GetReturnMode()
    {
        return properties.previousMode;
    }

    /// <summary>
    /// Marks the run as a test before switching; passing true makes ChangeScene skip the LoadDelay
    /// wait.
    /// </summary>
    public void StartTestMode()
    {
        properties.isTestRun = true;
        StartModeSwitch(true);
    }

    /// <summary>
    /// Unlike StartModeSwitch, the target here is always GarageMode and the test flag is cleared;
    /// ChangeScene again runs without the LoadDelay wait.
    /// </summary>
    public void ReturnToGarage()
    {
        properties.targetMode = WorldSwitchMode.GarageMode;
        properties.previousMode = properties.currentMode;
        properties.isTestRun = false;
        TaskRunner.Instance.Run(ChangeScene(true));
    }
    
    /// <summary>
    /// previousMode is captured before the target becomes SimulationMP. The online, hosted and
    /// ranked flags and the game mode are filled from the options before the coroutine starts, so
    /// its loading screen already reads the new game mode.
    /// </summary>
    public void StartFromSession(MatchOptions options)
    {
        properties.previousMode = properties.currentMode;
        SetMultiplayerMode();
        SetOnline(options.GetTeamBased());
        SetHosted(options.GetFriendlyFire());
        SetRanked(options.GetBotsEnabled());
        SetGameModeToLoad(options.GetMode());
        TaskRunner.Instance.Run(LoadMultiplayer(options.GetName()));
    }
    
    /// <summary>
    /// SetSingleplayerMode clears the online, hosted and ranked flags. TestMode loads its map at
    /// once, without stopping audio or waiting on the update tasks; every other mode goes through
    /// the LoadMultiplayer coroutine.
    /// </summary>
    public void StartGameMode(GameModeType gameModeType, string nextMap, bool isTestMode)
    {
        properties.previousMode = properties.currentMode;
        properties.isTestRun = isTestMode;
        
        SetGameModeToLoad(gameModeType);
        SetSingleplayerMode();

        if (gameModeType == GameModeType.TestMode)
        {
            LoadNextMap(nextMap);
        }
        else
        {
            TaskRunner.Instance.Run(LoadMultiplayer(nextMap));
        }
    }

    /// <summary>
    /// Saves the character's current position and look angles for a later ApplyModeSwitch, then
    /// moves the character to the pose passed in.
    /// </summary>
    public void SaveCameraPose(Vector3 position, Vector3 lookEulerian)
    {
        CharacterMotorEx chara = (CharacterMotorEx)UnityEngine.Object.FindObjectOfType(typeof(CharacterMotorEx));
        
        //Save rotation and position before leave
        Transform tr = chara.transform;
        properties.savedPosition = new Vector3(
                                  tr.position.x,
                                  tr.position.y,
                                  tr.position.z);

        properties.savedRotation = chara.LookEulerian;

        chara.SetPreviousPositionOrientation(position, lookEulerian);
    }

    /// <summary>
    /// Both modes are fixed rather than read from current state, so a later StartModeSwitch takes
    /// GarageMode as its return target.
    /// </summary>
    public void StartBuildMode(MatchOptions options)
    {
        properties.previousMode = WorldSwitchMode.GarageMode;
        properties.targetMode = WorldSwitchMode.BuildMode;

        TaskRunner.Instance.Run(LoadLevel(options.GetName(), options.IsLocked()));
    }

    /// <summary>
    /// Mirror of StartBuildMode: a later StartModeSwitch takes BuildMode as its return target.
    /// </summary>
    public void StartGarageMode(MatchOptions options)
    {
        properties.previousMode = WorldSwitchMode.BuildMode;
        properties.targetMode = WorldSwitchMode.GarageMode;

        TaskRunner.Instance.Run(LoadGarage(options.GetName(), options.IsLocked()));
    }

    public void SetLoadingMessage(string message)
    {
        properties.loadingMessage = message;
    }

    /// <summary>
    /// Builds the loading-screen object, named by a lookup prefix followed by the level name, and
    /// shows the stored loading message on it when one is set.
    /// </summary>
    void ShowLoadingScreen(String levelName)
    {
        GameObject loadingScreen = GameObjectFactory.Build(StringLookup.Lookup(1458771660) + levelName);

        if (GetLoadingMessage() != null)
        {
            GenericLoadingScreen component = loadingScreen.GetComponent<GenericLoadingScreen>();
            component.additionalMessageLabel.text = GetLoadingMessage();
            component.additionalMessageContainer.gameObject.SetActive(true);
        }

        loadingScreen.SetActive(true);
    }

    void ShowMultiplayerLoadingScreen(string levelName, GameModeType gameModeType)
    {
        GameObject threadContainer = GameObjectFactory.Build(StringLookup.Lookup(1458771517));
        GameObject scoreboardInstance = GameObjectFactory.Build(StringLookup.Lookup(1458771491));
        scoreboardInstance.transform.parent = threadContainer.transform;
        // DontDestroyOnLoad acts only on root objects, so the container is detached first; this
        // keeps the loading screen alive through the scene load.
        threadContainer.transform.parent = null;
        UnityEngine.Object.DontDestroyOnLoad(threadContainer);

        scoreboardInstance.SetActive(true);
        MultiplayerLoadingScreen loadingScreen = scoreboardInstance.GetComponentInChildren<MultiplayerLoadingScreen>();
        loadingScreen.SetSceneName(levelName);
        loadingScreen.SetGameModeHints(gameModeType);
    }

    /// <summary>
    /// Blocks keyboard shortcuts and copies the character's pose into the shared state, the same
    /// capture SaveCameraPose makes but without moving the character.
    /// </summary>
    void EnterGUI()
    {
        GuiManager.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
        CharacterMotorEx prevController = (CharacterMotorEx)UnityEngine.Object.FindObjectOfType(typeof(CharacterMotorEx));
        
        Transform tr = prevController.transform;
        properties.savedPosition = new Vector3(
                                  tr.position.x,
                                  tr.position.y,
                                  tr.position.z);
        
        properties.savedRotation = prevController.LookEulerian;
    }
    
	/// <summary>
	/// Loads a scene asynchronously, publishing progress each frame, then marks the scene loaded
	/// and logs the elapsed seconds.
	/// </summary>
	IEnumerator LoadScene(string sceneName)
	{
        if (m_LoadingLevel)
        {
            throw new Exception(StringLookup.Lookup(1458771931));
        }

        DateTime startTime = DateTime.UtcNow;
        m_LoadingLevel = true;
        AsyncOperation loadOperation = SceneManager.LoadSceneAsync(sceneName);

        while (!loadOperation.isDone)
        {
            SetLoadProgress(loadOperation.progress);
            yield return null;
        }

        SetSceneLoaded(true);
        TimeSpan elapsed = DateTime.UtcNow - startTime;
        Utility.Console.Log(string.Concat(new object[] { StringLookup.Lookup(1458771853), sceneName, StringLookup.Lookup(1458771960), elapsed.TotalSeconds, StringLookup.Lookup(1458771946) }));
	}
    
    private void SetGameModeToLoad(GameModeType gameModeType)
    {
        Utility.Console.Log(StringLookup.Lookup(1458771471) + gameModeType.ToString());
        properties.gameMode = gameModeType;
    }

    private void SetOnline(bool pVal)
    {
        properties.isOnline = pVal;
    }

    private void SetHosted(bool pVal)
    {
        properties.isHosted = pVal;
    }
    
    private void SetRanked(bool pVal)
    {
        properties.isRanked = pVal;
    }
    
    private void SetMultiplayerMode()
    {
        properties.targetMode = WorldSwitchMode.SimulationMP;
    }

    private void SetSingleplayerMode()
    {
        properties.targetMode = WorldSwitchMode.SimulationSP;
        SetOnline(false);
        SetHosted(false);
        SetRanked(false);
    }

    /// <summary>
    /// Scene change used by StartModeSwitch and ReturnToGarage: it stops audio, disables input,
    /// optionally waits LoadDelay, shows a loading screen, waits for the update tasks, clears the
    /// default scheduler and starts LoadScene.
    /// </summary>
    IEnumerator ChangeScene(bool waitForDelay)
    {
        Fabric.FabricManager.Instance.Stop(0.0f);
        InputController.IsEnabled = false;

        Utility.Console.Log(string.Concat(StringLookup.Lookup(1458771757), waitForDelay));
        
        // The delay runs only when the argument is false; both callers in this class pass true.
        if (!waitForDelay)
        {
            yield return new WaitForSecondsEnumerator(LoadDelay);
        }

        string targetScene;
        // The loading-screen variant depends on whether the target equals the enum's default
        // value, but the scene actually loaded is always the one held in fallbackScene.
        if (properties.targetMode == default(WorldSwitchMode))
        {
            targetScene = StringLookup.Lookup(1458756879);
        }
        else
        {
            targetScene = StringLookup.Lookup(1458763058);
        }

        ShowLoadingScreen(targetScene);
        string fallbackScene = StringLookup.Lookup(1458763058);

        yield return GetTasks();
        
        // Cleanup runs before LoadScene is started, so the new load is not among the tasks that
        // get stopped.
        TaskRunner.Instance.StopAndCleanupAllDefaultSchedulerTasks();
        TaskRunner.Instance.Run(LoadScene(fallbackScene));
    }

    /// <summary>
    /// Like ChangeScene but without the delay: it saves the character pose through EnterGUI and
    /// shows the multiplayer loading screen, with hints for the current game mode, before loading
    /// levelName.
    /// </summary>
    IEnumerator LoadMultiplayer(String levelName)
    {
        Fabric.FabricManager.Instance.Stop(0.0f);
        
        Utility.Console.Log(string.Concat(StringLookup.Lookup(1458771712), levelName));

        InputController.IsEnabled = false;

        EnterGUI();

        ShowMultiplayerLoadingScreen(levelName, GetGameMode());
        yield return GetTasks();

        TaskRunner.Instance.StopAndCleanupAllDefaultSchedulerTasks();
        TaskRunner.Instance.Run(LoadScene(levelName));
    }

    /// <summary>
    /// Synchronous path for TestMode: it neither stops audio nor waits on the update tasks, and the
    /// scene load starts within this same call.
    /// </summary>
    void LoadNextMap(String nextMap)
    {
        Utility.Console.Log(StringLookup.Lookup(1458771712) + nextMap);

        InputController.IsEnabled = false;
        
        EnterGUI();

        ShowLoadingScreen(nextMap);
        TaskRunner.Instance.StopAndCleanupAllDefaultSchedulerTasks();
        TaskRunner.Instance.Run(LoadScene(nextMap));
    }

    /// <summary>
    /// Build-mode entry without a scene load: after the update tasks finish, non-test levels also
    /// wait on the level loader through WaitUntilReady, then input is re-enabled and the build
    /// screen shown.
    /// </summary>
    IEnumerator LoadLevel(string levelName, bool isTestLevel)
    {
        Fabric.FabricManager.Instance.Stop(0.0f);
        InputController.IsEnabled = false;

        ShowLoadingScreen(levelName);

        yield return GetTasks();

        if (!isTestLevel)
        {
            yield return WaitUntilReady();
        }

        InputController.IsEnabled = true;
        SwitchToBuildMode();
    }

    /// <summary>
    /// If no transition is running, it starts one through EditWithCallback and waits for the
    /// callback; otherwise it polls until the transition ends. The total wait is padded to at least
    /// half a second, so 0.2 s already elapsed adds a 0.3 s wait.
    /// </summary>
    IEnumerator WaitUntilReady()
    {
        DateTime startTime = DateTime.UtcNow;

        if (!LevelLoader.IsTransitioning())
        {
            yield return WaitForCallback();
        }
        else
        {
            while (LevelLoader.IsTransitioning())
            {
                yield return null;
            }
        }

        double elapsedSeconds = (DateTime.UtcNow - startTime).TotalSeconds;

        if (elapsedSeconds < 0.5)
        {
            yield return new WaitForSecondsEnumerator((float)(0.5 - elapsedSeconds));
        }
    }

    /// <summary>
    /// The lambda captures the local isWaiting, so the loader's callback ends the per-frame poll,
    /// and the coroutine keeps yielding until that callback runs.
    /// </summary>
    IEnumerator WaitForCallback()
    {
        bool isWaiting = true;

        LevelLoader.EditWithCallback(() => isWaiting = false);

        while (isWaiting)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Garage entry without a scene load; unless instant is set, it holds for about 0.5 s of frame
    /// time before restoring input and showing the garage screen.
    /// </summary>
    IEnumerator LoadGarage(string sceneName, bool instant)
    {
        Fabric.FabricManager.Instance.Stop(0.0f);
        InputController.IsEnabled = false;

        ShowLoadingScreen(sceneName);

        yield return GetTasks();

        if (!instant)
        {
            float countdown = 0.5f;

            // Subtracts each frame's deltaTime until the countdown drops below zero; at 60 fps,
            // about 0.0167 s per frame, that is roughly 30 frames.
            while ((countdown -= UnityEngine.Time.deltaTime) >= 0.0f)
            {
                yield return null;
            }
        }

        InputController.IsEnabled = true;
        SwitchToGarageMode();
    }

    /// <summary>
    /// All three modes start as GarageMode, so GetReturnMode yields GarageMode before any switch
    /// has happened.
    /// </summary>
    private sealed class WorldState
    {
        public Vector3 savedPosition;
        public Vector3 savedRotation;
        public GameModeType gameMode;
        public bool isOnline;
        public bool isHosted;
        public bool isRanked;
        /// <summary>
        /// False until the first ApplyModeSwitch, which skips the pose restore on that call and
        /// sets this flag instead.
        /// </summary>
        public bool hasSavedPose;
        public bool isTestRun;
        public string loadingMessage;
        public WorldSwitchMode previousMode = WorldSwitchMode.GarageMode;
        public WorldSwitchMode targetMode = WorldSwitchMode.GarageMode;
        public WorldSwitchMode currentMode = WorldSwitchMode.GarageMode;
    }
}
