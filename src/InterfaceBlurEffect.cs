using UnityEngine;

/// <summary>
/// The blur that the camera puts behind the HUD's screens; it renders only while enabled.
/// </summary>
internal sealed class InterfaceBlurEffect : MonoBehaviour
{
    public void EnableEffects(bool enable)
    {
        this.enabled = enable;
    }
}
