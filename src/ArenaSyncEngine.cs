using System;

/// <summary>
/// Engine that the battle context registers, as one object, with both the legacy and the entity
/// engines roots; its callers give it no components and nothing else to do.
/// </summary>
internal sealed class ArenaSyncEngine : Svelto.ECS.IEngine, Svelto.ES.Legacy.IEngine
{
    public Type[] AcceptedComponents()
    {
        return new Type[0];
    }

    public void Add(Svelto.ES.Legacy.IComponent component)
    {
    }

    public void Remove(Svelto.ES.Legacy.IComponent component)
    {
    }
}
