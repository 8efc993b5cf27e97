using System;

interface ITimestampListener
{
    void AddTimestampListener(Action<long> listener);
    void RemoveTimestampListener(Action<long> listener);
    void AddTimestampCompletedListener(Action<long> listener);
    void RemoveTimestampCompletedListener(Action<long> listener);
}
