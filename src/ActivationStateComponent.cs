using Svelto.ECS.Legacy;

interface ActivationStateComponent
{
    bool GetIsOn();
    void SetIsOn( bool isOn );
    bool GetIsLocked();
    void SetIsLocked( bool isLocked );
    /// <summary>
    /// Dispatcher carries the sender and an int.
    /// </summary>
    Dispatcher<ActivationStateComponent, int> GetStateChanged();
    Dispatcher<ActivationStateComponent, int> __n0d12126d079d262999b14c21() { return GetStateChanged(); }
    bool __n61ad6174e520059ca572cdfa() { return GetIsOn(); }
    bool IsActive() { return GetIsOn(); }
    void __nbd567dfe3b3a7eed2172b721( bool isOn ) { SetIsOn( isOn ); }
    bool __n8f0a6658e24937949a3af88c() { return GetIsLocked(); }
    void __n653a162b26411ee3cc40ee72( bool isLocked ) { SetIsLocked( isLocked ); }
}
