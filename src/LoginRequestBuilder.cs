// Stand-in for the client of the payment service's checkout: no payment service can be had here,
// so every checkout answers unpaid, through the failure callback, one frame after it starts.
using System;
using System.Collections;
using Svelto.Tasks;

/// <summary>
/// Asks the payment service for the checkout page of an item for the signed-in user; the answer is
/// the page's title and address, or the failure.
/// </summary>
internal sealed class LoginRequestBuilder
{
    public ITaskRoutine Send(string username, bool steamReady, ulong steamId, string buildNo, string itemId, Action<string, string> onPageReady, Action<Exception> onFailed)
    {
        ITaskRoutine routine = TaskRunner.Instance.AllocateNewTaskRoutine();
        routine.SetEnumerator(Request(onFailed));
        routine.Start();
        return routine;
    }

    private IEnumerator Request(Action<Exception> onFailed)
    {
        yield return null;
        onFailed(new Exception(string.Empty));
    }
}
