/*
 * Routes command parameters to a handler chosen by their exact runtime type, with handlers
 * supplied through a source's registration callback; registering a type again replaces its
 * handler.
 */
using System;
using System.Collections.Generic;

sealed class TypedActionDispatcher
{
    private Dictionary<Type, Action<CommandParametersBase>> handlers = new Dictionary<Type, Action<CommandParametersBase>>();

    public void BindHandlers(INodeCommandSource source)
    {
        source.RegisterHandler(RegisterHandler);
    }

    public void Dispatch(Action onDispatched, CommandParametersBase parameters)
    {
        Type parametersType = parameters.GetType();
        if (handlers.ContainsKey(parametersType))
        {
            handlers[parametersType](parameters);
        }
        // Runs whether or not a handler matched.
        onDispatched();
    }

    private void RegisterHandler(Action<CommandParametersBase> handler, Type parametersType)
    {
        handlers[parametersType] = handler;
    }
}
