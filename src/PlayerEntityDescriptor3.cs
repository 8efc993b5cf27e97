/*
 * Entity descriptor that builds EMP, EMP machine and EMP locator nodes from the given
 * implementors.
 */
using Svelto.ECS;

internal sealed class PlayerEntityDescriptor3 : EntityDescriptor
{
    /// <summary>
    /// Static, so all instances share one set of builders.
    /// </summary>
    static readonly INodeBuilder[] nodesToBuild = { new NodeBuilder<EmpNode>(), new NodeBuilder<EmpMachineNode>(), new NodeBuilder<EmpLocatorNode>() };
    
    public PlayerEntityDescriptor3(params object[] implementors) : base(nodesToBuild, implementors)
    {}
}
