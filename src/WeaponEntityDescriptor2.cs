/*
 * Entity descriptor whose instances build a single SessionNode from the given implementors. The
 * static constructor creates the builder array once, and all instances share it.
 */
using Svelto.ECS;

internal sealed class WeaponEntityDescriptor2 : EntityDescriptor
{
    private static readonly INodeBuilder[] _nodesToBuild;

    static WeaponEntityDescriptor2()
    {
        WeaponEntityDescriptor2._nodesToBuild = new INodeBuilder[]
        {
            new NodeBuilder<SessionNode>()
        };
    }

    public WeaponEntityDescriptor2(object[] implementors) : 
            base(WeaponEntityDescriptor2._nodesToBuild, implementors)
    {

    }
}
