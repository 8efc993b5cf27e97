/*
 * Loads a FlagPair through a service request, then lets callers read and change its two flags.
 * LoadData must run to completion before the flags hold server values. It then calls OnLoaded,
 * which fires the load callbacks and the state listeners. Every SetFlags call that changes either
 * flag sends the current FlagPair back through the injected factory's SettingsLoader request. Load
 * callbacks and state listeners are kept in two delegate chains updated with compare-and-swap
 * loops.
 */
using System;
using System.Collections;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;

sealed class GameDataLoader
{
    /// <summary>
    /// Set only by OnLoaded, which runs whether the load succeeded or failed.
    /// </summary>
    bool                    _haveCheckedServerCalculations;

    FlagPair                _matchInfo;

    IServiceRequestFactory  _serviceFactory;
    
    /// <summary>
    /// Only logs the outcome; nothing in this class reads the request's result.
    /// </summary>
    IEnumerator TryToGetServerEndOfGameMatchStats()
    {
        var request = _serviceFactory.Create<SettingsLoader, FlagPair>(_matchInfo);

        var task = new TaskService(request);

        yield return task;
        
        if (task.succeeded)
        {
            Utility.Console.Log("End of game match stats returned successfully");
        }
        else
        {
            Utility.Console.LogError("Server did not return end of match stats successfully");
        }
    }
    
    [Inject]
    internal IServiceRequestFactory ServiceRequestFactory
    {
        private get { return _serviceFactory; }
        set { _serviceFactory = value; }
    }
    
    public bool HasLoaded()
    {
        return _haveCheckedServerCalculations;
    }

    /// <summary>
    /// Uses the factory passed in, not the injected one. On failure _matchInfo keeps its previous
    /// value, but OnLoaded still runs so waiting callers are released.
    /// </summary>
    public IEnumerator LoadData(IServiceRequestFactory serviceFactory)
    {
        var request = serviceFactory.Create<SettingsRequest>();

        TaskService<FlagPair> task = new TaskService<FlagPair>(request);

        yield return task;

        if (task.succeeded)
        {
            _matchInfo = task.result;
        }
        else
        {
            ErrorReporter.pdf(task.behaviour);
        }

        OnLoaded();
    }
    
    /// <summary>
    /// Both chains start with an empty delegate, and removals never take that one out, so they are
    /// invoked without null checks.
    /// </summary>
    Action _moveFromGameCallbacks = delegate { };
    Action<bool> _displayMatchProgressListeners = delegate { };
    
    internal void WhenLoaded(Action callback)
    {
        // Already loaded means the callback runs at once. Otherwise it is queued and stays in the
        // chain after firing, so a second LoadData calls it again.
        if (_haveCheckedServerCalculations) { callback(); }
        else { AddListenerToMoveFromGame(callback); }
    }

    internal void SubscribeState(Action<bool> callback)
    {
        // No immediate call; the listener first hears IsActive at the next OnLoaded or IsActive
        // change.
        AddListenerToDisplayMatchProgress(callback);
    }

    internal void UnsubscribeLoaded(Action callback)
    {
        RemoveListenerFromMoveFromGame(callback);
    }

    internal void UnsubscribeState(Action<bool> callback)
    {
        RemoveListenerFromDisplayMatchProgress(callback);
    }
    
    internal bool GetFirstFlag()
    {
        return _matchInfo.IsActive;
    }

    internal bool GetSecondFlag()
    {
        return _matchInfo.IsVisible;
    }

    /// <summary>
    /// Only an IsActive change notifies state listeners. Example: flags (true, false) and
    /// SetFlags(true, true) fire no listener but still send one request.
    /// </summary>
    internal void SetFlags(bool firstFlag, bool secondFlag)
    {
        bool changed = false;

        if (firstFlag != _matchInfo.IsActive)
        {
            _matchInfo.IsActive = firstFlag;
            changed = true;
            _displayMatchProgressListeners(_matchInfo.IsActive);
        }

        if (secondFlag != _matchInfo.IsVisible)
        {
            _matchInfo.IsVisible = secondFlag;
            changed = true;
        }

        if (changed)
        {
            // One request per call, even when both flags changed.
            TaskRunner.Instance.Run(TryToGetServerEndOfGameMatchStats());
        }
    }
    
    private void OnLoaded()
    {
        _haveCheckedServerCalculations = true;

        _moveFromGameCallbacks();
        _displayMatchProgressListeners(_matchInfo.IsActive);
    }
    
    void AddListenerToMoveFromGame(Action action)
    {
        // Retries until the swap succeeds against the exact chain it read, so concurrent adds are
        // not lost.
        Action tmp1 = _moveFromGameCallbacks;
        Action tmp2;
        do
        {
            tmp2 = tmp1;
            tmp1 = System.Threading.Interlocked.CompareExchange(ref _moveFromGameCallbacks, tmp2 + action, tmp2);
        } while (tmp1 != tmp2);
    }

    void AddListenerToDisplayMatchProgress(Action<bool> action)
    {
        Action<bool> tmp1 = _displayMatchProgressListeners;
        Action<bool> tmp2;
        do
        {
            tmp2 = tmp1;
            tmp1 = System.Threading.Interlocked.CompareExchange(ref _displayMatchProgressListeners,
                tmp2 + action,
                tmp2);
        } while (tmp1 != tmp2);
    }

    void RemoveListenerFromMoveFromGame(Action action)
    {
        // Subtracting a delegate that is not in the chain leaves the chain unchanged.
        Action tmp1 = _moveFromGameCallbacks;
        Action tmp2;
        do
        {
            tmp2 = tmp1;
            // Do the diff swap thing
            tmp1 = System.Threading.Interlocked.CompareExchange(ref _moveFromGameCallbacks,
                tmp2 - action,
                tmp2);
        } while (tmp1 != tmp2);
    }
    
    void RemoveListenerFromDisplayMatchProgress(Action<bool> action)
    {
        Action<bool> tmp1 = _displayMatchProgressListeners;
        Action<bool> tmp2;
        do
        {
            tmp2 = tmp1;
            tmp1 = System.Threading.Interlocked.CompareExchange(ref _displayMatchProgressListeners,
                tmp2 - action,
                tmp2);
        } while (tmp1 != tmp2);
    }
}
