/*
 * Turns the interface blur effects on or off, and does nothing while no blur effect is assigned.
 */
#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 108
#pragma warning disable 162
internal sealed class HudVisibilityService {
    public InterfaceBlurEffect blurEffect;
    public HudVisibilityService() {
    }
    public void SetHudVisible(bool enabled) {
        if (blurEffect != null) {
            blurEffect.EnableEffects(enabled);
        }
    }
}
