/*
 * Small event hub that broadcasts a progress value to its registered listeners.
 */
using System;

internal sealed class ProgressNotifier
{
    /// <summary>
    /// Starts with an empty handler, so NotifyProgress never finds the event null, even with no
    /// listeners.
    /// </summary>
    private event Action<float> progressChanged = delegate { };

    public ProgressNotifier()
    {
    }

    public void AddProgressListener(Action<float> listener)
    {
        this.progressChanged += listener;
    }

    public void RemoveProgressListener(Action<float> listener)
    {
        this.progressChanged -= listener;
    }

    public void NotifyProgress(float progress)
    {
        this.progressChanged(progress);
    }
}
