/*
 * Holds a message callback and a completion callback. The parameterless constructor keeps no-op
 * defaults, so both can be invoked without null checks.
 */
using System;

internal sealed class CallbackHolder
{
    public Action         OnCompleted = () => { };
    public Action<string> OnMessage   = message => { };

    public CallbackHolder(Action<string> onMessage, Action onCompleted)
    {
        OnMessage   = onMessage;
        OnCompleted = onCompleted;
    }

    public CallbackHolder()
    {
    }
}
