/*
 * Shows the cosmetic CPU value against BrawlService's capacity on a HUD view and updates it
 * whenever the service reports a change. Listening starts on injection. SetLiveUpdates(true) stops
 * listening and resets the shown value to zero, and SetLiveUpdates(false) starts listening again.
 * BindView supplies the view that every update writes to.
 */
using System;
using Mothership.GUI;
using Svelto.IoC;

internal sealed class CpuRatingPresenter : IInitialize
{
    private HUDCosmeticCPUView _view;

    [Inject]
    internal BrawlService RatingSource { private get; set; }

    internal void BindView(HUDCosmeticCPUView view)
    {
        _view = view;
        _view.SetValue(0u, RatingSource.CosmeticCapacity());
    }

    public void OnDependenciesInjected()
    {
        StartListening();
    }

    private void StartListening()
    {
        RatingSource.AddCosmeticChangedListener(new Action<uint>(OnCpuChanged));
    }

    private void StopListening()
    {
        // A new delegate over the same method and instance compares equal to the one added in
        // StartListening, so that one is removed.
        RatingSource.RemoveCosmeticChangedListener(new Action<uint>(OnCpuChanged));
    }

    public void SetLiveUpdates(bool suspend)
    {
        if (suspend)
        {
            StopListening();
            _view.SetValue(0u, RatingSource.CosmeticCapacity());
        }
        else
        {
            StartListening();
        }
    }

    private void OnCpuChanged(uint cpu)
    {
        _view.SetValue(cpu, RatingSource.CosmeticCapacity());
    }
}
