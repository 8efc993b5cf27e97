/*
 * Loads, saves and applies a frame-rate cap kept in player preferences; when the cap is off, the
 * target is 120.
 */
using UnityEngine;

internal sealed class FrameRateSettings
{
    private int _frameRate;
    private bool _isLimited = true;

    public int GetFrameRate()
    {
        return _frameRate;
    }

    public bool IsFrameRateLimited()
    {
        return _isLimited;
    }

    public void Load()
    {
        _frameRate = PlayerPrefs.GetInt(StringLookup.Lookup(1458744620), 60);
        _isLimited = PlayerPrefs.GetInt(StringLookup.Lookup(1458744594), 1) == 1;
        // A stored rate of 0 while limited falls back to 60.
        if (_isLimited && _frameRate == 0)
        {
            _frameRate = 60;
        }
        Apply();
    }

    public void Save(bool limited, int frameRate)
    {
        _isLimited = limited;
        _frameRate = frameRate;
        Apply();
        PlayerPrefs.SetInt(StringLookup.Lookup(1458744620), frameRate);
        // Stores 1 for limited and 0 otherwise, which matches the == 1 test in Load.
        PlayerPrefs.SetInt(StringLookup.Lookup(1458744594), (!limited) ? 0 : 1);
    }

    private void Apply()
    {
        if (_isLimited)
        {
            Application.targetFrameRate = _frameRate;
        }
        else
        {
            Application.targetFrameRate = 120;
        }
        // Turning vsync off lets Unity honour targetFrameRate instead of the display refresh.
        QualitySettings.vSyncCount = 0;
        QualitySettings.maxQueuedFrames = 3;
    }
}
