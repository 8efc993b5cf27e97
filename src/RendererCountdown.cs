using UnityEngine;

/// <summary>
/// Disables a renderer once a number of ticks have passed
/// </summary>
internal sealed class RendererCountdown
{
    private int _remainingTicks;
    private MeshRenderer _renderer;

    public RendererCountdown(int ticks, MeshRenderer renderer)
    {
        _remainingTicks = ticks;
        _renderer = renderer;
    }

    public void Tick()
    {
        // Once the count has hit zero further ticks do nothing; a start of zero or less never
        // hides the renderer.
        if (_remainingTicks <= 0)
        {
            return;
        }

        _remainingTicks--;

        // The renderer is disabled once, on the tick that brings the count to zero; a destroyed
        // renderer is skipped.
        if (_remainingTicks == 0 && _renderer != null)
        {
            _renderer.enabled = false;
        }
    }
}
