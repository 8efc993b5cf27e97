/*
 * Starts brawl info initialization on the task runner once the framework reports ready, and shows
 * or hides the player level view on enter and exit.
 */
using Mothership.GUI;
using Svelto.ECS;
using Svelto.Context;

sealed class MothershipStartup : ViewBehaviourBase, IWaitForFrameworkInitialization
{
    BrawlInfo _brawlInfo;
    PlayerLevelView _levelView;

    public void SetPlayerData(BrawlInfo brawlInfo)
    {
        _brawlInfo = brawlInfo;
    }

    public void SetContext(IContextNotifer notifer)
    {
        notifer.AddFrameworkInitializationListener(this);
    }

    /// <summary>
    /// SetPlayerData and SetLevelView must have been called before this runs.
    /// </summary>
    public void OnFrameworkInitialized()
    {
        TaskRunner.Instance.Run(_brawlInfo.Initialize());
        _levelView.Show();
    }

    public void SetLevelView(PlayerLevelView levelView)
    {
        _levelView = levelView;
    }

    public void OnExit()
    {
        _levelView.Hide();
    }
    
    public void OnEnter()
    {
        _levelView.Show();
    }
}
