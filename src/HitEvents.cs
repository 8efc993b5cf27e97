using Svelto.ECS.Legacy;

/// <summary>
/// The hit events of a weapon, one a kind of thing its shots hit, each with what was hit.
/// </summary>
internal interface HitEvents
{
	Dispatcher<HitEvents, SpawnDescriptor> hitEnemy { get; }

	Dispatcher<HitEvents, SpawnDescriptor> hitEnemySplash { get; }

	Dispatcher<HitEvents, SpawnDescriptor> hitAlly { get; }

	Dispatcher<HitEvents, SpawnDescriptor> hitSelf { get; }

	Dispatcher<HitEvents, SpawnDescriptor> hitEnvironment { get; }

	Dispatcher<HitEvents, SpawnDescriptor> hitProtonium { get; }

	Dispatcher<HitEvents, SpawnDescriptor> hitEqualizer { get; }

	Dispatcher<HitEvents, SpawnDescriptor> hitFusionShield { get; }

	Dispatcher<HitEvents, SpawnDescriptor> hitSecondaryImpact { get; }
}
