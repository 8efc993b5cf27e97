/*
 * Subscribe and unsubscribe pairs for health, score and death callbacks keyed by integer player
 * id, each with a matching Notify method. Score callbacks and NotifyScore also carry a uint score.
 */
using System;

internal interface INotificationListener
{
    void SubscribeHealth(Action<int> listener);
    void UnsubscribeHealth(Action<int> listener);
    void SubscribeScore(Action<int, uint> listener);
    void UnsubscribeScore(Action<int, uint> listener);
    void SubscribeDeath(Action<int> listener);
    void UnsubscribeDeath(Action<int> listener);
    void NotifyHealth(int playerId);
    void NotifyScore(int playerId, uint score);
    void NotifyDeath(int playerId);
}
