/*
 * Sets a value from a uint version, registers two kinds of uint listeners and adds an int level.
 */
using System;

interface SyncedValueBase
{
    void SetValue( uint version );
    void RequestValue( Action<uint> listener );
    void ListenForSet( Action<uint> listener );
    void AddToValue( int level );
}
