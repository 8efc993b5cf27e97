using System;

interface SyncedValueBase
{
    void SetVersion( uint version );
    /// <summary>
    /// Listeners receive a uint version.
    /// </summary>
    void SubscribeVersionChanged( Action<uint> listener );
    void UnsubscribeVersionChanged( Action<uint> listener );
    void SetLevel( int level );
}
