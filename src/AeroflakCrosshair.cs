/*
 * Drives a crosshair's stack bars: a hit sets a stack value that sets the width of every bar.
 * After a delay, UpdateState makes the shown value fall linearly to zero, one step per frame. A
 * visibility change shows or hides a ground warning object.
 */
using Simulation.Hardware.Weapons;
using UnityEngine;

internal sealed class AeroflakCrosshair : CrosshairFeedback
{
    GameObject _groundWarning;
    UISprite[] _stackBars;

    float _stackDuration;
    int _currentStackValue;

    // The stack decays over the crosshair's hit duration.
    float durationSeconds { get { return this.hud_crosshair_hit_duration_; } }

    public AeroflakCrosshair(AeroflakCrosshairInfo settings, CrosshairContext context, CrosshairWidget widget)
        : base(settings.Default, settings.Damage, settings.NoFire, settings.MoveablePart, context, widget, settings.OffsetAtMinAccuracy)
    {
        this._stackBars = settings.Stacks.GetComponentsInChildren<UISprite>();
        this._stackDuration = settings.stacksDuration;
        this._groundWarning = settings.GroundWarning;
    }

    internal override void UpdateState()
    {
        base.UpdateState();

        // Decay starts durationSeconds before hitExpiryTime + _stackDuration and ends at that
        // time; e.g. expiry 10, stack duration 3 and hit duration 1 give decay from 12 to 13.
        var timePassed = UnityEngine.Time.time - (this.hitExpiryTime + (this._stackDuration - this.durationSeconds));
        if (this._currentStackValue > 0 && timePassed > 0f)
        {
            float perc = Mathf.Clamp01(timePassed / this.durationSeconds);
            float curStackVal = Mathf.Lerp(0.0f, (float)this._currentStackValue, 1f - perc);

            int startStackValue = this._currentStackValue;
            this.OnHit((int)curStackVal);
            // Restoring the start value makes each frame lerp from the original stack instead of
            // compounding; e.g. stack 80 at perc 0.5 shows 40 but keeps 80. At perc 1 the value
            // stays 0, so decay stops.
            if (perc < 1f)
                this._currentStackValue = startStackValue;
        }
    }

    protected override void OnHit(int offsetFromStack)
    {
        this._currentStackValue = offsetFromStack;
        // Bars are scaled on X only, with Y and Z reset to 1; a value of 100 gives full width.
        float value = offsetFromStack / 100f;

        Vector3 localScale = UnityEngine.Vector3.one;
        localScale.x = value;

        for(int i = 0; i < this._stackBars.Length; i++)
            this._stackBars[i].transform.localScale = localScale;
    }

    internal override void OnVisibilityChanged(bool state)
    {
        this._groundWarning.SetActive(state);
    }
}
