using System;
using Svelto.ES.Legacy;

/// <summary>
/// Engine that the battle context registers with the engines root beside the fusion shield engine;
/// its callers give it no components and do not tick it.
/// </summary>
internal sealed class ScoreEngine : IEngine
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
