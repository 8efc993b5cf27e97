/*
 * Data source that exposes a single record, an id and a time in seconds. The record is loaded
 * through CurveSampler, and observers are told of each update through RaiseChanged.
 */
using System;
using System.Collections;
using Svelto.ServiceLayer;

internal sealed partial class ValueProvider : ObservableDataSource
{
    private int _id;
    private float _seconds;
    private IServiceRequestFactory _requestFactory;

    public ValueProvider(IServiceRequestFactory requestFactory)
    {
        _requestFactory = requestFactory;
    }

    /// <summary>
    /// Index 0 reports one entry and every other index reports none.
    /// </summary>
    public override int GetCount(int index)
    {
        if (index == 0)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// The index is read as a ResultCode. The Id code gives the id formatted as a string, and the
    /// Seconds code gives the stored float. Any other code or type pairing logs an error and
    /// returns default(T).
    /// </summary>
    public override T GetData<T>(int index, int flags)
    {
        ResultCode code = (ResultCode)index;
        if (typeof(T) == typeof(string) && code == ResultCode.Id)
        {
            string text = GetId().ToString(StringLookup.Lookup(1458712143));
            return (T)Convert.ChangeType(text, typeof(T));
        }
        if (typeof(T) == typeof(float) && code == ResultCode.Seconds)
        {
            return (T)Convert.ChangeType(_seconds, typeof(T));
        }
        Utility.Console.LogError(StringLookup.Lookup(1458716978) + index + StringLookup.Lookup(1458711853) + typeof(T));
        return default(T);
    }

    private int GetId()
    {
        return _id;
    }

    public override IEnumerator WaitForService()
    {
        // Waits for the load routine, which calls OnResponse on success or logs a message on
        // failure, then yields one more frame.
        yield return CurveSampler.LoadCurveRoutine(_requestFactory, OnResponse, () => Utility.Console.Log(StringLookup.Lookup(1458717169)));
        yield return null;
    }

    public override void WaitForService(Action onComplete, Action<ServiceBehaviour> onFailure)
    {
    }

    /// <summary>
    /// The id is cast to int before it is stored, and observers are notified only after both fields
    /// are updated.
    /// </summary>
    private void OnResponse(TimedId response)
    {
        _id = (int)response.Id;
        _seconds = response.Seconds;
        RaiseChanged();
    }
}
