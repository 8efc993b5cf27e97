/*
 * Exposes a loaded ServerEndpoint array as group 0 of a data source. WaitForService runs a
 * ClanInvitesRequest created from the service context, and on success stores a copy of the answer,
 * runs the caller's callback and then raises change listeners. Until an answer arrives, the count
 * is 0 and reads return default values. The coroutine overload yields frame by frame until either
 * success or failure is reported.
 */
using System;
using System.Collections;
using Svelto.ServiceLayer;

sealed class ItemLoaderService : ObservableDataSource
{
    private ServerEndpoint[] _endpoints;

    private readonly ServiceContext _serviceContext;

    public ItemLoaderService(ServiceContext serviceContext)
    {
        _serviceContext = serviceContext;
    }

    /// <summary>
    /// Only group 0 exists; every other group reports 0.
    /// </summary>
    public override int GetCount(int group)
    {
        if (_endpoints != null && group == 0)
        {
            return _endpoints.GetLength(0);
        }

        return 0;
    }

    public override T GetData<T>(int index, int group)
    {
        if (_endpoints != null)
        {
            T result = default(T);
            ValidateIndex(index, group);
            // Only ServerEndpoint is served; any other T returns default, and a failed conversion
            // also yields default.
            if (typeof (T) == typeof (ServerEndpoint))
            {
                object obj;
                var endpoint = _endpoints[index];
                try
                {
                    obj =
                        Convert.ChangeType(endpoint,
                            typeof(T));
                }
                catch
                {
                    obj = default(T);
                }

                result = (T) obj;
            }

            return result;
        }

        return default(T);
    }

    public override void WaitForService(Action onLoaded,
        Action<ServiceBehaviour> onFailed)
    {
        var request =
            _serviceContext.Create<ClanInvitesRequest>();
        request
            .SetAnswer(new
                    ServiceAnswer<ServerEndpoint[]>(endpoints =>
                        {
                            OnEndpointsLoaded(
                                endpoints
                                ,
                                onLoaded);
                        },
                        onFailed))
            .Execute();
    }

    public override IEnumerator
        WaitForService()
    {
        bool answered = false;
        WaitForService(
            () => answered = true,
            serviceBehaviour =>
            {
                Utility.Console.Log(StringLookup
                        .Lookup(1458706926) +
                    GetType().Name);
                answered = true;
            });

        while (!answered)
        {
            yield return null;
        }
    }

    void OnEndpointsLoaded(ServerEndpoint[] endpoints, Action onLoaded)
    {
        // A shallow copy, so later changes to the answer array don't alter the stored endpoints.
        // onLoaded runs before RaiseChanged, so the caller's callback sees the new data first.
        _endpoints = (ServerEndpoint[]) endpoints.Clone();
        onLoaded();
        RaiseChanged();
    }
}
