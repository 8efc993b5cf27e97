using System.Collections;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Loads the taunts that the server lists when the mothership starts up, and keeps them.
/// </summary>
internal sealed class TauntsMothershipController
{
    [Inject] internal IServiceRequestFactory RequestFactory { private get; set; }

    public TauntsDeserialisedData taunts { get; private set; }

    public IEnumerator Initialise()
    {
        // The request ignores its errors, so a failed download leaves the taunts empty.
        var task = new TaskService<TauntsDeserialisedData>(RequestFactory.Create<ICompletable2>());
        task.Execute();
        while (!task.isDone)
        {
            yield return null;
        }
        taunts = task.result;
    }
}
