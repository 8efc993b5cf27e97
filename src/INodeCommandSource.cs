/*
 * Registers a handler that receives a CommandParametersBase callback and a Type.
 */
using System;

internal interface INodeCommandSource
{
    void RegisterHandler(Action<Action<CommandParametersBase>, Type> handler);
}
