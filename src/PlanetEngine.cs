using System;
using Svelto.ES.Legacy;

/// <summary>
/// Engine that the battle contexts register with the engines root beside the life-cycle engine; it
/// takes no components and does not tick.
/// </summary>
internal sealed class PlanetEngine : IEngine
{
	public Type[] AcceptedComponents()
	{
		return new Type[0];
	}

	public void Add(IComponent component)
	{
	}

	public void Remove(IComponent component)
	{
	}
}
