/*
 * Extends the shared crosshair feedback with a range indicator and a lock indicator, both
 * refreshed right after the base state on every UpdateState.
 */
using Simulation.Hardware.Weapons;
using UnityEngine;

internal sealed class NanoCrosshairController : CrosshairFeedback
{
    private GameObject _lockIndicator;
    private GameObject _rangeIndicator;
    /// <summary>
    /// Starts false, so the range indicator is treated as hidden until the first in-range check.
    /// </summary>
    private bool _rangeVisible;

    internal NanoCrosshairController(CrosshairWidget widget, CrosshairContext context, float scale)
        : base(widget.NanoWeaponCrosshair.Default, widget.NanoWeaponCrosshair.Damage, widget.NanoWeaponCrosshair.NoFire, null, context, widget, scale)
    {
        _lockIndicator = widget.NanoWeaponCrosshair.Lock;
        _rangeIndicator = widget.NanoWeaponCrosshair.RangeIndicator;
    }

    internal override void UpdateState()
    {
        base.UpdateState();
        UpdateRangeIndicator();
        UpdateLockIndicator();
    }

    private void UpdateRangeIndicator()
    {
        // SetActive is called only when the in-range result differs from the last one applied.
        if (CrosshairConstants.IsInRange() != _rangeVisible)
        {
            _rangeVisible = CrosshairConstants.IsInRange();
            _rangeIndicator.SetActive(_rangeVisible);
        }
    }

    private void UpdateLockIndicator()
    {
        // The lock indicator is shown whenever at least one lock is counted and re-evaluated on
        // every update.
        _lockIndicator.SetActive(CrosshairConstants.GetLockCount() > 0);
    }
}
