/*
 * Forwards mode changes to subscribers. SetMode raises ModeChanged, and the add and remove methods
 * wrap the event's subscribe and unsubscribe operators.
 */
using System;
using Svelto.ES.Legacy;

sealed class ModeChangeNotifier : ComponentBase, ICharacterInputListener, IComponent
{
    /// <summary>
    /// The empty default delegate lets SetMode raise the event even when no listener is attached.
    /// </summary>
    public event Action<MMode> ModeChanged = delegate { };

    public void SetMode(MMode mode)
    {
        ModeChanged(mode);
    }

    public void AddModeListener(Action<MMode> listener)
    {
        ModeChanged += listener;
    }

    public void RemoveModeListener(Action<MMode> listener)
    {
        ModeChanged -= listener;
    }
}
