/*
 * Input listener component with SetMode and add and remove listener calls taking an MMode.
 */
using System;
using Svelto.ES.Legacy;

internal interface ComponentBase : ICharacterInputListener, IComponent
{
    void AddModeListener(Action<MMode> listener);
    void RemoveModeListener(Action<MMode> listener);
    void SetMode(MMode mode);
}
