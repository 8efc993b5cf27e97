/*
 * Spawns an AI-controlled machine for a faction. Initialize stores the faction, name, CPU rating,
 * runtime data and spawn point, and must run before Execute. Execute derives the machine id and
 * registers the machine and its body with the injected registries. It then builds the entity from
 * components added to the machine root, activates and colours the root, and places the rigidbody
 * on the ground below the spawn point. Finally it raises a refresh event carrying a LoadRequest.
 * Injected properties are set by the container and, except EntityFactory, readable only inside the
 * class.
 */
using Simulation;
using Simulation.Hardware;
using Simulation.Hardware.Weapons;
using Simulation.SinglePlayer;
using Svelto.Command;
using Svelto.ECS;
using Svelto.IoC;
using UnityEngine;

sealed class SpawnMachineCommand : ICommand
{
	[Inject]
	public TargetRegistryService WeaponTargets { private get; set; }

	[Inject]
	public IntCounterMap Ammunition { private get; set; }

	[Inject]
	public StringTable2 MachineNames { private get; set; }

	[Inject]
	public TargetIdIndex ActivationState { private get; set; }

	[Inject]
	public TargetRegistry MachinePhysics { private get; set; }

	[Inject]
	public RigidbodyRegistry MachineViews { private get; set; }

	[Inject]
	public WeaponRaycastRegistry WeaponRaycasts { private get; set; }

	[Inject]
	public AiTeamService MachineVisuals { private get; set; }

	[Inject]
	public TargetLockTracker MachineTeams { private get; set; }

	[Inject]
	public WeaponTargetMap MachineHealth { private get; set; }

	[Inject]
	public PlayerEventHub SpawnNotifier { private get; set; }

	[Inject]
	public SelectionTracker NameLabels { private get; set; }

	[Inject]
	public TeamColorizer MachineVisibility { private get; set; }

	[Inject]
	public IEntityFactory EntityFactory { get; private set; }

	public void Execute()
	{
		this.CreateAiMachine();
	}

	/// <summary>
	/// Returns this for chaining. The subscriber flag is always reset to false, so machines spawned
	/// here join the Invader team.
	/// </summary>
	public SpawnMachineCommand Initialize(int factionId, int cpuRating, string name, WeaponSessionData robocraftRuntimeData, SpawningPoint spawningPoint)
	{
		this._factionId = factionId;
		this._name = name;
		this._robocraftRuntimeData = robocraftRuntimeData;
		this._cpuRating = cpuRating;
		this._isSubscriber = false;
		this._spawningPoint = spawningPoint;
		return this;
	}

	void CreateAiMachine()
	{
		// Machine ids are twice the faction id, so faction 3 gets machine id 6. The same id is
		// stored as the runtime data's ShotIndex.
		int localMachineId = this._factionId * 2;
		this._robocraftRuntimeData.ShotIndex = localMachineId;
		this.AddMachineIdToRaycastKeeper(localMachineId);
		this.WeaponTargets.RegisterTarget(TargetType.Player, this._factionId, localMachineId);
		this.NameLabels.Register(this._factionId, this._name);
		this.MachineNames.SetString(this._factionId, this._name);
		this.Ammunition.AddEntry(this._factionId, 0);
		this.MachineTeams.AddTarget(TargetType.Player, this._factionId, this._cpuRating);
		this.ActivationState.AddTarget(TargetType.Player, this._factionId);
		this._robocraftRuntimeData.Root.SetActive(true);
		this.MachineVisibility.ColorizeHierarchy(true, this._robocraftRuntimeData.Root);
		// The spawn transform is only a starting point: PlaceMachineAtSpawningPoint adjusts both
		// values before they are applied to the body.
		Quaternion spawnRotation = this._spawningPoint.transform.rotation;
		Vector3 spawnPosition = this._spawningPoint.transform.position;
		// The first hit entry's cached rigidbody is treated as the machine body, both here and
		// during registration.
		this.PlaceMachineAtSpawningPoint(this._robocraftRuntimeData.Buffer, this._robocraftRuntimeData.Hits[0].cachedBody, ref spawnPosition, ref spawnRotation);
		this._robocraftRuntimeData.Hits[0].cachedBody.position = spawnPosition;
		this._robocraftRuntimeData.Hits[0].cachedBody.rotation = spawnRotation;
		LoadRequest data = new LoadRequest(this._factionId, this._name, this._cpuRating, this._isSubscriber, this._robocraftRuntimeData, true);
		this.SpawnNotifier.RaiseRefreshed(data);
	}

	/// <summary>
	/// Casts a ray straight down, up to 16 units on the hover layer mask, from the spawn point
	/// raised by the bounds' lower offset. On a hit, the rotation is tilted so up matches the
	/// surface normal and the target point becomes the hit point. On a miss, the original position
	/// and rotation are kept. The output position places an adjusted centre of mass at the target
	/// point.
	/// </summary>
	void PlaceMachineAtSpawningPoint(TransformPair machineBounds, Rigidbody machineRigidbody, ref Vector3 spawnPosition, ref Quaternion spawnRotation)
	{
		Quaternion quaternion = spawnRotation;
		Vector3 vector = spawnPosition;
		Vector3 vector2 = vector + Vector3.up * machineBounds.fromOffset.y;
		Vector3 centerOfMass = machineRigidbody.centerOfMass;
		float num = machineBounds.toOffset.y - machineBounds.fromOffset.y * 0.5f;
		float num2 = centerOfMass.y - num;
		// These two lines reduce to centre y = toOffset.y - fromOffset.y / 2 - 0.2, independent of
		// the body's own centre height. With fromOffset.y 2 and toOffset.y 3 it is 3 - 1 - 0.2 =
		// 1.8. The x and z of the centre of mass are kept.
		centerOfMass.y -= 0.2f + num2;
		RaycastHit raycastHit;
		bool value = Physics.Raycast(vector2, Vector3.down, out raycastHit, 16f, PhysicsLayers.HoverMask);
		if (value)
		{
			Quaternion lhs = Quaternion.FromToRotation(Vector3.up, raycastHit.normal);
			quaternion = lhs * quaternion;
			vector = raycastHit.point;
		}
		// Subtracting the rotated centre offset puts that adjusted centre on the target point.
		spawnPosition = vector - quaternion * centerOfMass;
		spawnRotation = quaternion;
	}

	/// <summary>
	/// Registers the machine id with the weapon target, raycast, visuals, rigidbody, physics and
	/// health registries. It then adds owner, input, stun, transform and removal components to the
	/// root and builds the entity from them, together with the input wrapper, movement state and
	/// regen data.
	/// </summary>
	void AddMachineIdToRaycastKeeper(int aiMachineId)
	{
		GameObject machineRoot = this._robocraftRuntimeData.Root;
		this.WeaponTargets.AddTargetId(TargetType.Player, this._factionId, aiMachineId);
		AIWeaponRaycast component = this._robocraftRuntimeData.Hits[0].cachedBody.GetComponent<AIWeaponRaycast>();
		this.WeaponRaycasts.Register(aiMachineId, component);
		this.MachineVisuals.RegisterGameObject(TargetType.Player, aiMachineId, machineRoot);
		this.MachineViews.Register(TargetType.Player, aiMachineId, this._robocraftRuntimeData.Hits[0].cachedBody);
		this.MachinePhysics.RegisterArg(TargetType.Player, aiMachineId, this._robocraftRuntimeData.Wielder);
		this.MachinePhysics.RegisterGe(TargetType.Player, aiMachineId, this._robocraftRuntimeData.Stats);
		this.MachineHealth.Add(TargetType.Player, aiMachineId, this._robocraftRuntimeData.Rig);
		AIInputWrapper component2 = this._robocraftRuntimeData.Hits[0].cachedBody.GetComponent<AIInputWrapper>();
		MachineOwnerMonoBehaviour machineOwnerMonoBehaviour = machineRoot.AddComponent<MachineOwnerMonoBehaviour>();
		machineOwnerMonoBehaviour.SetOwnedByMe(false);
		machineOwnerMonoBehaviour.SetOwnedByAi(true);
		machineOwnerMonoBehaviour.SetOwner(this._factionId, aiMachineId);
		// The subscriber flag is always false after Initialize, so this always yields Invader.
		machineOwnerMonoBehaviour.ownerTeam = ((!this._isSubscriber) ? TeamId.Invader : TeamId.Defender);
		MachineInputMonoBehaviour component3 = machineRoot.AddComponent<MachineInputMonoBehaviour>();
		MachineStunMonoBehaviour component4 = machineRoot.AddComponent<MachineStunMonoBehaviour>();
		MachineRigidbodyTransformImplementor component5 = machineRoot.AddComponent<MachineRigidbodyTransformImplementor>();
		RemoveEntityImplementor component6 = machineRoot.AddComponent<RemoveEntityImplementor>();
		MovementState2 implementor = new MovementState2();
		AutoRegenHealData implementor2 = new AutoRegenHealData();
		// Every implementor the entity is built from is passed in this one array; each call adds
		// fresh components to the root.
		TutorialDummyMachineEntityDescriptor tutorialDummyMachineEntityDescriptor = new TutorialDummyMachineEntityDescriptor(new object[]
		{
			component4,
			component5,
			machineOwnerMonoBehaviour,
			component3,
			component6,
			implementor2,
			component2,
			implementor
		});
		this.EntityFactory.BuildEntity(aiMachineId, tutorialDummyMachineEntityDescriptor);
	}

	string _name;

	int _factionId;

	WeaponSessionData _robocraftRuntimeData;

	int _cpuRating;

	bool _isSubscriber;

	SpawningPoint _spawningPoint;
}
