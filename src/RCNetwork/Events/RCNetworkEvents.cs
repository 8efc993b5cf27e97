namespace RCNetwork.Events
{
	/// <summary>
	/// Numbering is implicit up to ValidateGameGuid. Inserting or removing a member above it
	/// renumbers everything between.
	/// </summary>
	public enum NetworkEvent
	{
		OnFailedToConnectToMasterServer,
		OnConnectingToLobbyServer, 
		OnConnectedToLobbyServer,
		OnDisconnectingFromLobbyServer,
		OnDisconnectedFromLobbyServer,
		
		OnConnectedToServer,
		OnFailedToConnectToServer,
		OnConnectionLost,
		OnDisconnectedFromServer,
		OnConnectedToGameServer,

		OnServerStarted, //server initialised
		OnServerStopped, //server terminated

		OnPlayerConnectedToServer, //new player connection established (server)
		OnPlayerDisconnectedFromServer, //player disconnected (server)

		RequestRespawnPoint, //(server) contains the callback to return the spawn point
		FreeSpawnPoint, //(server) contains the respawn point to free

		RequestTeamBaseModel,
		RequestCapturePoints,
		RequestEqualizerModel,
		TeamBase, //sends a reference to the normal TeamBase and the Protonium
		RegisterCapturePoints,
		RegisterEqualizer,


		FreeRespawnPoint, //(server) removes a respawn point from the list of the free ones, so others won't be able to reserve it while it's being used


		RegisterNewMachine,  //a new mahcine was spawned, passes a Machine type
		RegisterExistingMachine, //for machine which have already been spawned at the start, also stores the machine index in the garage (for neutral robots)
		MachineDestroyed,  //a machine was destroyed, passes the MahcineID


		InstantiatePlayerInput,
		OnPlayerInputChanged,   //(client) server has sent new player inputs
		OnServerReceivedInputChange, //(server) client has sent new player inputs to the server
		ClientUnregistered,
		OnClientExitWorld,

		DamageCube,
		FireWeaponEffect,
		RailGunState, 

		DestroyCube, //some data for the cube destruction
		FireMiss, //fire which did not touch anything
		MultipleFireMisses, //fire which did not touch anything (this is sent when multiple misses must be sent together)

		CurrentGameTime,

		EndGame,

		GameWon,
		GameLost,
		GameWonBaseDestroyed,
		GameLostBaseDestroyed,

		BuffTeamPlayers, //the base protons has been destroyed, this is a buff for the players of the opponent team

		PlayerThreateningBase,  //recieved a notification that a player from a specific team has damaged the base of the other
		TimeToGameStart,

		SetRespawnWaitingTime,


        TeamBaseState,
        TeamBaseCaptureStart,
        TeamBaseCaptureReset,
        TeamBaseCaptureStop,
        TeamBaseSectionComplete,
        TeamBaseFinalSectionComplete,
		TeamBaseInitialise,

		GetClientPings,
		SetClientPing,

		WarnPlayer,  //(client) (server) a player has been warned that they got too close to the boundary

		EnemySpotted,
		RemoteEnemySpotted,

		AssistBonusRequest,

        /// <summary>
        /// These still hold 60 to 62, and removing them renumbers everything up to PitModeState.
        /// </summary>
        NO_LONGER_USED_NanoBeamFire,
        NO_LONGER_USED_NanoBeamHits,
        NO_LONGER_USED_NanoBeamFireState,

        KillBonusRequest,

		EACRegisterToken, // token from EAC
		HeallingAssistBonusRequest,

		ProtectTeamMateBonusRequest,
		DefendTheBaseBonusRequest,

		DestroyCubesBonusRequest,
		DestroyHealCubesPointsAwarded,

		ConfirmedKill,

		BonusesFlushDone,

		AlignmentRectifierStarted,
		HealCubesBonusRequest,


		SetShieldStates,


		TeamBaseLowHealth,

		AwardTeamBaseProtoniumDestroyedRequest,

		InitialiseGameStats,
		UpdateGameStats,

		MapPingEvent,

		SurrenderRequest,

		HealSelf,
		HealSelfResponse,

		SurrenderVoteStarted,
		SurrenderVoteCast,
		CurrentSurrenderVotes,
		SurrenderAccepted,
		SurrenderDeclined,
        SetSurrenderTimes,

        SetFinalGameScore,

        PitLeaderBoardUpdate,

        PitModeState,

        /// <summary>
        /// The implicit run ends at PitModeState, which is 91, so no member is 92. The explicit 93
        /// pins the rest: GameGuidValidated is 94 and SendMachineMotion is 95. If members added
        /// above push PitModeState to 93, it will share a value with ValidateGameGuid without a
        /// compiler error.
        /// </summary>
        ValidateGameGuid = 93,
        GameGuidValidated,

        SendMachineMotion,
        ReceiveMachineMotion,

        UNUSED,

        LockOnNotification,
        LockOnNotificationBroadcast,

        ShieldSpawned,
        SpawnShield,
        BroadcastOpenShield,
        OpenShield,
        BroadcastInvisible,
        MakeInvisible,
        BroadcastVisible,
        MakeVisible,

        BroadcastActivateTeleportEffect,
        ActivateTeleportEffect,

        BroadcastActivateReadyEffect,
        ActivateReadyEffect,

        BroadcastSpawnEmpLocator,
        SpawnEmpLocator,

        BroadcastSpawnEmpMachineEffect,
        SpawnEmpMachineEffect,

        WeaponSelect,
        BroadcastWeaponSelect,

        NO_LONGER_USED_StopNanoBeam,

        HealAlly,
        HealAllyResponse,

        SelfDestructClassicMode,

        GameModeSettings,

        TeamDeathMatchState,

        ClientDisconnecting, //client has initiated the disconnection from the server

		SendBonus,

		TestConnection,

		MachineDestroyedConfirmed,

		EnergyModuleActivated,

        BroadcastLoadingProgress,
        RequestLoadingProgressAllUsers,
        LoadingComplete,
        GameAborted,

        RegisterPlayerName,

        SendDamagedByEnemyShield,
        DamagedByEnemyShield,

        EqualizerNotification,

        CapturePointProgress,
        CapturePointNotification,

        SpottedByStructure,
        RadarModuleActivated,
        RemoteRadarModuleActivated,

        EACMessage,

        /// <summary>
        /// Add new members after Taunt so that no existing value moves.
        /// </summary>
        Taunt,
    }

	/// <summary>
	/// Separate from NetworkEvent, yet its 0 and 1 equal OnFailedToConnectToMasterServer and
	/// OnConnectingToLobbyServer, so casting one to the other by number mixes them up.
	/// </summary>
	public enum NetworkLocalEvent
	{
		OnHostListRetrieved,
		OnMachineSpawned
	}
}
