/*
 * Exposes on and locked flags as get-set pairs and a state-change dispatcher.
 */
using Svelto.ECS.Legacy;

interface ActivationStateComponent
{
    bool GetIsOn();
    void SetIsOn( bool isOn );
    bool GetIsLocked();
    void SetIsLocked( bool isLocked );
    Dispatcher<ActivationStateComponent, int> GetStateChanged();
}
