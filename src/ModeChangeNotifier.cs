using System;
using Svelto.ES.Legacy;

sealed class ModeChangeNotifier : ComponentBase, ICharacterInputListener, IComponent
{
    /// <summary>
    /// An empty delegate is attached at start so raising the event needs no null check.
    /// </summary>
    public event Action<MMode> ModeChanged = delegate { };

    public void RaiseModeChanged(MMode mode)
    {
        ModeChanged(mode);
    }
}
