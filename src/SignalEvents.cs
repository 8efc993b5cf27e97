/*
 * Holds two session events, started and finished, with methods to add and remove listeners and to
 * raise each event.
 */
using System;

internal sealed class SignalEvents
{
    private event Action<SessionEvent> started;
    private event Action<SessionEvent> finished;

    public void AddStarted(Action<SessionEvent> listener)
    {
        started += listener;
    }

    public void RemoveStarted(Action<SessionEvent> listener)
    {
        started -= listener;
    }

    public void AddFinished(Action<SessionEvent> listener)
    {
        finished += listener;
    }

    public void RemoveFinished(Action<SessionEvent> listener)
    {
        finished -= listener;
    }

    /// <summary>
    /// A field-like event is null when it has no subscribers, so raising with no listeners does
    /// nothing.
    /// </summary>
    public void RaiseStarted(SessionEvent sessionEvent)
    {
        if (started != null)
        {
            started(sessionEvent);
        }
    }

    public void RaiseFinished(SessionEvent sessionEvent)
    {
        if (finished != null)
        {
            finished(sessionEvent);
        }
    }
}
