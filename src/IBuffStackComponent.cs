using Svelto.ECS;

/// <summary>
/// A weapon's buff stack: its settings, the hit that may add a stack, and the stack it is at.
/// </summary>
internal interface IBuffStackComponent : WeaponBuffStats
{
	DispatchOnSet<bool> stackableHit { get; }

	int currentStackIndex { get; set; }
}
