/// <summary>
/// Gathers enums and one interface for building and classifying robot cubes. These cover eye
/// styles, why a placement was refused, and item categories, sizes, types and sort orders.
/// ICubeCaster exposes the placement checks of a ghost cube, and its three intersection flags are
/// changed only together, through one method.
/// </summary>
public enum EyeType
{
	Vigilant,
	Cat,
	Cyborg,
}

public interface ICubeCaster
{
	bool canPlace { get; }
	bool isAdjacentSuitableCube { get; }
	bool ghostIntersectsFloor { get; }
	bool outSideTheGrid { get; }
	bool axisAlligned { get; }
	Int3 displacement { get; }
	bool changingCube { get; set; }
	bool requiresMirrorMode { get; set; }
	bool ghostIntersectsCubes { get; }
	bool ghostIntersectsGhost { get; }
	/// <summary>
	/// Sets the three read-only ghostIntersects flags in a single call, so they are always updated
	/// as a set.
	/// </summary>
	void SetGhostIntersects(bool intersectsFloor, bool intersectsCubes, bool intersectsGhost);
}

public enum InvalidPlacementType
{
	AttemptPlaceCube_NoneLeft,
	AttemptPlaceCube_OverCPULimit,
	AttemptPlaceCube_MaxWeaponCategories,
	AttemptPlaceCube_OverlappingCubes,
	AttemptPlaceCube_OverlappingMirrorGhost,
	TutorialWrongGridLocation,
	TutorialWrongOrientation,
	TutorialWrongCubeType,
	AttemptPlaceCosmeticCube_NoneLeft,
}

/// <summary>
/// The numbers fall into bands: movement parts use 1 to 12, weapons 100 to 750, modules 800 to 804
/// and energy 900, so a range test on the integer picks out a group.
/// </summary>
public enum ItemCategory
{
	NotAFunctionalItem = 0,
	Wheel = 1,
	HoverBlade = 2,
	Wing = 3,
	Rudder = 4,
	Thruster = 5,
	InsectLeg = 6,
	MechLeg = 7,
	Ski = 8,
	TankTrack = 9,
	RotorBlade = 10,
	SprinterLeg = 11,
	Propeller = 12,
	LaserCannon = 100,
	PlasmaCannon = 200,
	Mortar = 250,
	RailGun = 300,
	NanoBeam = 400,
	TeslaRam = 500,
	Aeroflak = 600,
	Ion = 650,
	RocketLauncher = 700,
	Seeker = 701,
	Chaingun = 750,
	ShieldModule = 800,
	CloakModule = 801,
	TeleportModule = 802,
	EmpModule = 803,
	RadarModule = 804,
	EnergyModule = 900,
}

/// <summary>
/// Sizes rise in steps of 100 from Tiny at 100 to Mega at 600, and 0 marks an item that is not a
/// weapon.
/// </summary>
public enum ItemSize
{
	NotAWeapon = 0,
	Tiny = 100,
	Small = 200,
	Medium = 300,
	Large = 400,
	Huge = 500,
	Mega = 600,
}

public enum ItemSortMode
{
	COST,
	COMBAT_RATING,
	COSMETIC_RATING,
	ADDED,
	CPU,
	MOST_BOUGHT,
}

public enum ItemType
{
	NotAFunctionalItem,
	Weapon,
	Module,
	Movement,
	Cosmetic,
}

public enum SpecialCubesKind
{
	None,
	LeagueBadge,
	RobitsInCrate,
}
