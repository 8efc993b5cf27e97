/*
 * Character-input listener and component that takes a mode and lets callers subscribe to mode
 * changes.
 */
using System;
using Svelto.ES.Legacy;

interface BattleStatsSource : ICharacterInputListener, IComponent
{
    void SubscribeModeChanged( Action<BSMode> listener );
    void UnsubscribeModeChanged( Action<BSMode> listener );
    void SetMode( BSMode mode );
}
