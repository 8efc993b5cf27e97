/*
 * Parameterless listeners are added, removed, and called through NotifySimpleListeners.
 */
using System;

interface ISimpleEventSource
{
    void AddSimpleListener(Action listener);
    void RemoveSimpleListener(Action listener);
    void NotifySimpleListeners();
}
