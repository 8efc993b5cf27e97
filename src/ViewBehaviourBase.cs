/*
 * Receives a level view, player data and a context notifier, and gets enter and exit calls.
 */
using Mothership.GUI;
using Svelto.Context;

internal interface ViewBehaviourBase
{
    void SetLevelView(PlayerLevelView levelView);
    void SetPlayerData(BrawlInfo playerData);
    void SetContext(IContextNotifer context);
    void OnEnter();
    void OnExit();
}
