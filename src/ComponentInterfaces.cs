/*
 * Declares the internal interfaces through which game components expose state and services to one
 * another: vehicle physics and steering, weapons and lock-on, pings and combat stats, camera, UI
 * bars and tutorials. Most are thin get/set pairs or properties over a single value, so a caller
 * reads and writes through the interface while the implementing class holds the storage. Several
 * also extend Svelto.ES.Legacy.IComponent, a Svelto ticker interface or ICharacterInputListener,
 * which ties them into those frameworks. The interfaces define no behaviour, so value ranges and
 * call order are left to their implementers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.ECS;
using UnityEngine;

internal interface IVehicleReset
{
	float GetFloatValue();
	void SetFloatValue(float value);
}

internal interface IBoolState
{
	bool GetFlag();
	void SetFlag(bool value);
}

internal interface IActivationVfxSource
{
	GameObject activationVfxPrefab { get; }
	GameObject enemyActivationVfxPrefab { get; }
	Transform vfxAnchor { get; }
	Animator animatorComponent { get; }
}

/// <summary>
/// A legacy Svelto component that raises OnPingDestroyed with no arguments and
/// InitializePingTimesAndNumber with two floats and an int; ShowPingAtLocation takes the world
/// position, ping type, sender name and a duration.
/// </summary>
internal interface IPingDisplay2 : Svelto.ES.Legacy.IComponent
{
	event Action OnPingDestroyed;
	event Action<float, float, int> InitializePingTimesAndNumber;
	void ShowPingAtLocation(Vector3 location, Simulation.PingType pingType, string senderName, float duration);
}

internal interface IRecordProvider
{
	RobotRecord GetRecord();
}

internal interface CameraDataNode
{
	bool IsActive();
	void SetActive(bool active);
}

/// <summary>
/// Camera tuning values, all readable and writable: maximum horizontal and vertical speed, a speed
/// boost, and an item-count threshold with its modifier.
/// </summary>
internal interface CameraData
{
	float horizontalMaxSpeed { get; set; }
	float verticalMaxSpeed { get; set; }
	float speedBoost { get; set; }
	int minRequiredItems { get; set; }
	float minRequiredItemsModifier { get; set; }
}

/// <summary>
/// Binds PlayMaker state machines: an input event kind maps to an FSM event name, and ConfigureFsm
/// and ReleaseFsm take the PlayMakerFSM itself.
/// </summary>
internal interface IPlayMakerBinder
{
	void SetLabelState(string label, bool state);
	void BindFsm(InputEventKind eventKind, string eventName);
	void ConfigureFsm(PlayMakerFSM fsm, PlayMaker.PlayMakerFSMConfig config);
	void ReleaseFsm(PlayMakerFSM fsm);
}

/// <summary>
/// Stores a top bar and a build-mode top bar, takes a TopBarStyle, and shows or hides; only the
/// normal top bar has a getter.
/// </summary>
internal interface CompositionRoot3
{
	void SetTopBar(Mothership.TopBar topBar);
	void SetTopBarBuildMode(Mothership.TopBarBuildMode topBarBuildMode);
	void SetStyle(TopBarStyle style);
	void Show();
	Mothership.TopBar GetTopBar();
	void Hide();
}

internal interface IWheelSettings2
{
	float fullSuspensionDistance { get; set; }
	float wheelForwardOffset { get; set; }
}

internal interface IVehicleStats
{
	float GetHealth();
	int GetLives();
	float GetArmor();
}

internal interface IStartStop
{
	void Begin();
	void End();
}

internal interface IStringProvider
{
	string GetString();
}

internal interface GameContextRoot
{
	void RegisterWidget(IGuiWidget widget);
	void HandleButton(ButtonType buttonType);
}

internal interface IWeaponSlot
{
	GameObject GetWeaponObject();
	void SetWeaponObject(GameObject weaponObject);
	int GetAmmoCount();
	void SetAmmoCount(int ammoCount);
	int GetMaxAmmo();
	void SetMaxAmmo(int maxAmmo);
	WeaponRaycast GetRaycast();
	void SetRaycast(WeaponRaycast raycast);
}

/// <summary>
/// Lock-on settings: the three timings can be rewritten at run time, while the cone value and the
/// two lock flags are read-only.
/// </summary>
internal interface IEffectHandle
{
	float lockTime { get; set; }
	float fullLockReleaseTime { get; set; }
	float changeLockTime { get; set; }
	float lockOnConeDot { get; }
	bool isLooseLock { get; }
	bool notifyTargetOfLock { get; }
}

/// <summary>
/// A legacy component that polls keys and takes ICharacterInputListener objects through
/// RegisterListener and UnregisterListener.
/// </summary>
internal interface ComponentBase4 : Svelto.ES.Legacy.IComponent
{
	void PollKeys();
	void RegisterListener(ICharacterInputListener listener);
	void UnregisterListener(ICharacterInputListener listener);
}

/// <summary>
/// isRadarActive is get-only, so callers cannot replace the DispatchOnChange&lt;bool&gt; instance
/// and must work through it; the remaining time is a plain float property.
/// </summary>
internal interface IRadarState
{
	DispatchOnChange<bool> isRadarActive { get; }
	float radarRemainingTime { get; set; }
}

internal interface StatusComponent
{
	GameObject GetHitPrefab();
	GameObject GetExplosionPrefab();
}

internal interface IShieldTarget
{
	bool isEnemy { get; }
	void SetShieldPowerState(bool shieldsState);
}

/// <summary>
/// A weapon's counts and availability, all read-only here: hit, shot and maximum counts, and
/// whether it is available, empty or locked.
/// </summary>
internal interface WeaponConfig
{
	int GetHitCount();
	int GetShotCount();
	int GetMaxCount();
	bool IsAvailable();
	bool IsEmpty();
	bool IsLocked();

	// Whose weapon it is: its machine and player, their team, and whether they are played here,
	// by a player or by the AI.
	int GetMachineId();
	int GetOwnerId();
	int GetPlayerId();
	int GetTeam();
	bool IsLocal();
	bool IsRemote();
	bool IsLocalPlayer();
	bool IsInControl();
	bool IsPlayer();
	bool IsAI();
	bool IsAiDriven();

	// Whether the owner is on the other team, and whether it is spectated.
	bool IsEnemy();
	bool IsSpectated();
}

internal interface IForceState
{
	bool forceApplied { get; set; }
	Vector3 forceDirection { get; set; }
}

internal interface HealthComponent
{
	ItemCategory GetItemCategory();
	// The direction a thruster pushes along and the force it pushes with.
	Vector3 direction { get; }
	float GetForceMagnitude();
}

internal interface TeamComponent
{
	TeamId ownerTeam { get; set; }
}

internal interface PositionComponent
{
	Transform Transform { get; }

}

/// <summary>
/// A Svelto legacy tickable that takes its brawl list through Configure; Advance and Finish take no
/// arguments, so any progress is held by the implementer.
/// </summary>
internal interface ITickableUnit : Svelto.Ticker.Legacy.ITickable, Svelto.Ticker.Legacy.ITickableBase
{
	void Configure(List<BrawlInfo> brawls);
	void Advance();
	void Finish();
}

internal interface PrimaryAxisInput : ICharacterInputListener, Svelto.ES.Legacy.IComponent
{
	void OnTDMGamemodeRequest();

}

internal interface IPaymentView
{
	void SetLabel(string label);
	void ShowPanel();
	bool IsVisible();
	void Subscribe(Action callback);
	void Unsubscribe(Action callback);
}

internal interface IIntValue
{
	int GetIntValue();
	void SetIntValue(int value);
}

internal interface ITrackScrollSource
{
	Simulation.TrackScrollItem trackScroll { get; }
}

internal interface IPositionRotation
{
	Vector3 GetPosition();
	Quaternion GetRotation();
}

internal interface IScalarValue
{
	float GetScalar();
	void SetScalar(float value);
}

/// <summary>
/// Both queries take a cube type and category; being separate methods, they need not be opposites
/// of each other.
/// </summary>
internal interface AudioService
{
	bool IsAllowed(CubeTypeID cubeType, CubeCategory category);
	bool IsBlocked(CubeTypeID cubeType, CubeCategory category);
}

internal interface IAmountValue
{
	float GetAmount();
	void SetAmount(float amount);
}

/// <summary>
/// Combat statistics kept per target in four dictionaries keyed by GameObject, with damage,
/// distance and time as floats and hits as ints; the add methods take one target and an amount.
/// </summary>
internal interface PingOverlayComponent : Svelto.ES.Legacy.IComponent
{
	int GetKillCount();
	int GetDeathCount();
	/// <summary>
	/// Unlike kills and deaths, the assist count has no setter here.
	/// </summary>
	int GetAssistCount();
	float GetTotalDamage();
	float GetTotalHealing();
	float GetElapsedTime();
	Dictionary<GameObject, float> GetDamageByTarget();
	Dictionary<GameObject, int> GetHitsByTarget();
	Dictionary<GameObject, float> GetDistanceByTarget();
	Dictionary<GameObject, float> GetTimeByTarget();
	void SetKillCount(int count);
	void SetDeathCount(int count);
	void SetTotalDamage(float damage);
	void SetTotalHealing(float healing);
	void SetElapsedTime(float time);
	void AddTarget(GameObject target);
	void RemoveTarget(GameObject target);
	void ClearTarget(GameObject target);
	void MarkTarget(GameObject target);
	void AddDamage(GameObject target, float damage);
	void AddHit(GameObject target, int hits);
	void AddDistance(GameObject target, float distance);
	void AddTime(GameObject target, float time);
	/// <summary>
	/// The map pings: when each was placed and by whom, how many of the local player's are up out
	/// of the most allowed, how long one lasts, and the cooldown that starts at the maximum; and
	/// the markers clicked, by the time of the click.
	/// </summary>
	int GetPingCount();
	void SetPingCount(int count);
	int GetMaxPings();
	float GetPingLifetime();
	/// <summary>
	/// Each of the two ping tables has its own add and remove method, so keeping them aligned takes
	/// one call on each.
	/// </summary>
	Dictionary<GameObject, float> GetPingTimes();
	Dictionary<GameObject, int> GetPingOwners();
	void AddPingTime(GameObject ping, float time);
	void AddPingOwner(GameObject ping, int ownerId);
	void RemovePingTime(GameObject ping);
	void RemovePingOwner(GameObject ping);
	float GetCooldownTime();
	void SetCooldownTime(float time);
	float GetCooldownDuration();
	Dictionary<GameObject, float> GetMarkerObjects();
	void RegisterObject(GameObject marker, float time);
}

internal interface IEnabledSetting
{
	bool IsEnabled();
	void SetEnabled(bool enabled);
}

internal interface IVectorValue
{
	Vector3 GetVector();
	void SetVector(Vector3 value);
}

/// <summary>
/// The grounded flag and the grounded wheel count are separate properties, set independently of
/// each other.
/// </summary>
internal interface GroundedState
{
	bool grounded { get; set; }
	int groundedWheelCount { get; set; }
}

/// <summary>
/// Steering settings and state: the keyboard limits and steeringSpeed are read-only, while the
/// other limits, the current angle and the multipliers can be set.
/// </summary>
internal interface EffectsComponent
{
	bool steerable { get; set; }
	float maxSteeringReduction { get; set; }
	float maxSteeringAngle { get; set; }
	float maxSteeringReductionKeyboard { get; }
	float maxSteeringAngleKeyboard { get; }
	float steeringSpeed { get; }
	float currentSteeringAngle { get; set; }
	bool steeringStraight { get; set; }
	float maxSteeringMultiplier { get; set; }
	float steeringForceMultiplier { get; set; }
}

internal interface ISlopeState
{
	float currentSlopeScalar { get; set; }
}

internal interface PlayerInfo2
{
	Simulation.SinglePlayer.PathNode[] GetPathNodes();
	int GetNodeCount();
	int GetPlayerId();
}

internal interface IPlayerRef
{
	Rigidbody GetRigidbody();
	int GetPlayerId();
}

/// <summary>
/// Drives a tutorial's screens: RunSequence returns an IEnumerator, which Unity can run as a
/// coroutine, and CanAdvance and IsComplete report progress.
/// </summary>
internal interface MatchService
{
	void ShowScreen(TutorialScreenBase screen);
	void Advance();
	void Restart();
	bool IsComplete();
	IEnumerator RunSequence();
	bool CanAdvance();
}

internal interface VisualComponent2
{
	int audioLevel { get; }
}

/// <summary>
/// Aiming state of a weapon: ammo counts, target type, aim transform and aim point, each with a
/// getter and setter, plus a collider list with only a getter.
/// </summary>
internal interface AmmoContainer
{
	bool IsAiming();
	void SetAiming(bool aiming);
	int GetAmmoCount();
	void SetAmmoCount(int ammoCount);
	int GetMaxAmmo();
	void SetMaxAmmo(int maxAmmo);
	Simulation.Hardware.Weapons.TargetType GetTargetType();
	void SetTargetType(Simulation.Hardware.Weapons.TargetType targetType);
	Transform GetAimTransform();
	void SetAimTransform(Transform aimTransform);
	Vector3 GetAimPoint();
	void SetAimPoint(Vector3 aimPoint);
	FasterList<Collider> GetColliders();
}

internal interface ChatFilterableMessage
{
	string GetDescription();
	ChannelType GetChannelType();
}

internal interface StateData
{
	Transform raycastPoint { get; }
	float raycastOffset { get; }
	float raycastDist { get; }
	float raycastBackTrack { get; }
}

internal interface RigidbodyComponent
{
	CubeFaceData rotorData { get; }
}

/// <summary>
/// Visibility callbacks receive an int and a bool; unsubscribing takes a delegate of the same
/// Action&lt;int, bool&gt; type.
/// </summary>
internal interface IFrameworkLifecycle
{
	void SubscribeVisibility(Action<int, bool> callback);
	void UnsubscribeVisibility(Action<int, bool> callback);

}

internal interface AnimationComponent : ICubeInputProvider
{
	float strafeAcceleration { get; }
}

internal interface RendererComponent
{
	float driftAcceleration { get; }
	float driftMaxSpeedAngle { get; }
}

internal interface SoundStateData
{
	bool[] GetEnabledFlags();
	bool[] GetActiveFlags();
	float[] GetSamples();
	float[] GetValues();
}

internal interface IFactory
{
	EventDispatcher4 GetRecord();
}

internal interface IGravitySource
{
	Vector3 gravity { get; }
}

internal interface VisibilityData
{
	GameObject GetPrefab();
	string GetEventName();
}

internal interface IScalable
{
	float GetSpeed();
	void SetSpeed(float speed);
}

/// <summary>
/// Extends VisibilityData with a second prefab, prefab_E, and audio event names for being hit and
/// for an enemy hitting another.
/// </summary>
internal interface OwnershipData : VisibilityData
{
	GameObject GetPrefab();
	GameObject prefab_E { get; }
	string GetEventName();
	string audioEventHitMe { get; }
	string audioEventEnemyHitOther { get; }
}

internal interface IPendingForces2
{
	Vector3 pendingForce { get; set; }
	Vector3 pendingVelocityChangeForce { get; set; }
}

internal interface IForceComponent : ICharacterInputListener, Svelto.ES.Legacy.IComponent
{
	void ApplyForceScale(float scale);
}

internal interface IRotorView
{
	Simulation.Hardware.Movement.Rotors.RotorGraphics rotorGraphics { get; }
}

/// <summary>
/// Braking, boosting and reversing flags, each with its own setter, so more than one can be true at
/// once.
/// </summary>
internal interface IMovementFlags
{
	bool IsBraking();
	void SetBraking(bool braking);
	bool IsBoosting();
	void SetBoosting(bool boosting);
	bool IsReversing();
	void SetReversing(bool reversing);
}
