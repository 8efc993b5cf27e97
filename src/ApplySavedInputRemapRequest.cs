using Svelto.Tasks;

/// <summary>
/// Applies the player's saved control remapping before the menu scene; with no saved file the
/// default maps stay.
/// </summary>
internal sealed class ApplySavedInputRemapRequest : GetRemapInputResourcesRequest, ITask
{
    bool done;

    public bool isDone
    {
        get { return done; }
    }

    public void Execute()
    {
        new SaveDataManager().Load();
        done = true;
    }
}
