/*
 * Callbacks taking a long: add/remove registration plus RequestTimestamp and RefreshTimestamp
 * calls that each take a callback too.
 */
using System;

interface ITimestampListener
{
    void AddTimestampListener(Action<long> listener);
    void RemoveTimestampListener(Action<long> listener);
    void RequestTimestamp(Action<long> listener);
    void RefreshTimestamp(Action<long> listener);
}
