/*
 * Seven parameterless EnterMode methods, a GetMode query and add/remove registration for
 * Action<Mode> listeners.
 */
using System;

interface IModeSwitcher
{
    void AddModeListener(Action<Mode> listener);
    void RemoveModeListener(Action<Mode> listener);
    Mode GetMode();
    void EnterModeOne();
    void EnterModeTwo();
    void EnterModeThree();
    void EnterModeFour();
    void EnterModeFive();
    void EnterModeSix();
    void EnterModeSeven();
}
