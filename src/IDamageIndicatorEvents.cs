using System;

/// <summary>
/// Tells its listeners when a team base's shield goes on or off. The flags that the server sends
/// hold one state a shield, indexed by the shield's id.
/// </summary>
internal sealed class IDamageIndicatorEvents
{
    private Action<int, bool> shieldStateChanged;

    public void OnShieldStateChanged(Action<int, bool> listener)
    {
        this.shieldStateChanged += listener;
    }

    public void UnsubscribeOnShieldStateChanged(Action<int, bool> listener)
    {
        this.shieldStateChanged -= listener;
    }

    public void Raise(bool[] shieldStates)
    {
        for (int i = 0; i < shieldStates.Length; i++)
        {
            if (this.shieldStateChanged != null)
            {
                this.shieldStateChanged(i, shieldStates[i]);
            }
        }
    }
}
