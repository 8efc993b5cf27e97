using System.Diagnostics;
using Svelto.Tasks;
using UnityEngine;

/// <summary>
/// Switches music as the killer's cash changes: the main loop once, then the end game loop once, with
/// no way back.
/// </summary>
internal class WorldMusicController : IChatHandler2
{
    [Svelto.IoC.Inject]
    internal AudioVolumeSettings ProgressSource
    {
        private get
        {
            return _audioSettings;
        }
        set
        {
            _audioSettings = value;
        }
    }
    
    public void SetMusicManager(MusicManager musicManager)
    {
        _musicManager = musicManager;
        // Music only starts when master volume is above zero; at zero it stays off until started
        // some other way.
        if(ProgressSource.LoadMasterVolume() > 0f)
            _musicManager.StartMusic();
    }

	internal void switchToGameMusic(int killerCash)
	{
		// Once the end game loop is on, further calls are ignored.
		if (_engageCountdown)
			return;

		if (killerCash >= 1 && !_engageMatch)
		{
			_engageMatch = true;
			_musicManager.SwitchToMainLoop();
		}

		// A cash of 15 or more triggers the end game loop, e.g. 16 - 15 = 1.
		if (16 - killerCash <= 1)
		{
			_engageCountdown = true;
			_musicManager.SwitchToEndGameLoop();
		}
	}

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private AudioVolumeSettings _audioSettings;

	private bool _engageCountdown;
	private bool _engageMatch;
	private MusicManager _musicManager;
}
