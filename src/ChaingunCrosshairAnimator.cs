/*
 * Drives a chaingun crosshair. On each update the base feedback state runs first. Then a rotating
 * part spins and a blurred sprite is cross-faded against a base sprite, both driven by the
 * CrosshairConstants.agrz value.
 */
using Simulation.Hardware.Weapons;
using UnityEngine;


internal sealed class ChaingunCrosshairAnimator : CrosshairFeedback
{
    private ChaingunCrosshairInfo crosshairInfo;
    internal ChaingunCrosshairAnimator(CrosshairWidget widget, CrosshairContext context, float scale) :
        base(widget.chaingunCrosshairInfo.Default, widget.chaingunCrosshairInfo.Damage, widget.chaingunCrosshairInfo.NoFire,
            null, context, widget, scale)
    {
        this.crosshairInfo = widget.chaingunCrosshairInfo;
    }

    internal override void UpdateState()
    {
        base.UpdateState();
        this.UpdateRotationAndBlur();
    }

    private void UpdateRotationAndBlur()
    {
        float num = CrosshairConstants.agrz;
        this.crosshairInfo.rotatingPart.Rotate(new Vector3(0f, 0f, num * this.crosshairInfo.rotationSpeed * Time.deltaTime));
        Color color = ((UIWidget)this.crosshairInfo.blurredSprite).color;
        // Below the threshold the blur alpha grows linearly: a threshold of 2 and a value of 1
        // give 0.5. A zero threshold skips the division and shows full blur.
        if (this.crosshairInfo.blurMaxThreshold != 0f && num < this.crosshairInfo.blurMaxThreshold)
        {
            color.a = num / this.crosshairInfo.blurMaxThreshold;
        }
        else
        {
            color.a = 1f;
        }

        ((UIWidget)this.crosshairInfo.blurredSprite).color = color;
        // The base sprite takes the complementary alpha, so the two alphas always add up to 1.
        Color color2 = ((UIWidget)this.crosshairInfo.baseSprite).color;
        color2.a = 1f - color.a;
        ((UIWidget)this.crosshairInfo.baseSprite).color = color2;
    }
}
