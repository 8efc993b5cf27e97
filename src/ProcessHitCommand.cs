/*
 * Command that receives CustomGameSettings2 through Inject and, on Execute, updates the rank on
 * the observer hub, forwards the settings' mode, seed, checksum, tier and rank to the leaderboard
 * presenter, then hands the seed to the music controller.
 */
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class ProcessHitCommand : IDispatchableCommandWithDependency
{   
    public IDispatchableCommand Inject(object value)
    {
        // Inject must run before Execute; the as-cast leaves commandData null for any value that
        // is not a CustomGameSettings2.
        commandData = value as CustomGameSettings2;

        return this;
    }
    
	public void Execute()
	{
        ScoreTracker.UpdateRank(commandData.GetRank());
        RoomService.OnKillRegistered(commandData.GetMode(), commandData.GetSeed(), commandData.GetChecksum(), commandData.GetTier(), commandData.GetRank());
        // The seed is cast to int, so only its int value reaches switchToGameMusic.
        StatsService.switchToGameMusic((int)commandData.GetSeed());
	}

    [Inject]
    internal PitModeLeaderboardPresenter RoomService
    {
        get;
        set;
    }

    [Inject]
    internal ObserverHub ScoreTracker
    {
        private get;
        set;
    }

    [Inject]
    internal WorldMusicController StatsService
    {
        private get;
        set;
    }

	CustomGameSettings2	commandData;
}
