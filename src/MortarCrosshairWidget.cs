/*
 * Mortar crosshair that adds a ground warning object and a periodically refreshed horizon-angle
 * label to the base crosshair feedback. The label updates on a countdown timer rather than every
 * frame, and the warning follows the widget's visibility.
 */
using Simulation.Hardware.Weapons;
using UnityEngine;

internal sealed class MortarCrosshairWidget : CrosshairFeedback
{
    private GameObject groundWarning;
    private UILabel horizonAngleLabel;
    private float updateTimer;
    private float updateInterval;

    /// <summary>
    /// The base receives the default, damage and no-fire visuals, null for its fourth argument and
    /// 0 for its last.
    /// </summary>
    public MortarCrosshairWidget(MortarCrosshairInfo crosshairInfo, CrosshairContext crosshairContext, CrosshairWidget widget) : base(crosshairInfo.Default, 
        crosshairInfo.Damage, crosshairInfo.NoFire, null, crosshairContext, widget, 0f)
    {
        this.groundWarning = crosshairInfo.GroundWarning;
        this.horizonAngleLabel = crosshairInfo.horizonAngleLabel;
        this.updateInterval = crosshairInfo.numberUpdateRate;
    }
    
    internal override void UpdateState()
    {
        base.UpdateState();
        
        // The timer starts at 0, so the first frame refreshes at once. Adding the interval keeps a
        // steady cadence: with an interval of 0.25 and a 0.3 s frame, 0 becomes -0.3, refreshes,
        // and rests at -0.05, so the next frame refreshes again.
        this.updateTimer -= Time.deltaTime;
        if (this.updateTimer < 0f)
        {
            this.updateTimer += this.updateInterval;
            // Shows CrosshairConstants.agry rounded to a whole number, followed by a looked-up
            // suffix.
            this.horizonAngleLabel.text = Mathf.RoundToInt(CrosshairConstants.agry) + StringLookup.Lookup(1458820061);
        }
    }

    internal override void OnVisibilityChanged(bool visible)
    {
        this.groundWarning.SetActive(visible);
    }
}
