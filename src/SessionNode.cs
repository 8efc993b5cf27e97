/*
 * ECS node with an ID that carries one scalar session setting.
 */
using Svelto.ECS;

internal sealed class SessionNode : NodeWithID
{
    public IScalarSetting sessionInfo;
}
