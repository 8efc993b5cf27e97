/*
 * Quits the application after 60 seconds of tick time with no selected ids, but only while a flag
 * file exists.
 */
using System.IO;
using UnityEngine;

internal sealed class QuitOnIdleTicker : Svelto.Ticker.Legacy.ITickable, Svelto.Ticker.Legacy.ITickableBase
{
    private float _elapsed;

    private float _idleTimeout;

    [Svelto.IoC.Inject]
    internal SelectionTracker SessionRegistryProperty { private get; set; }

    public QuitOnIdleTicker()
    {
        float value = 60f;
        this._idleTimeout = value;
    }

    public void Tick(float deltatime)
    {
        // Any selection returns without resetting _elapsed, so idle time keeps adding up across
        // interruptions.
        if (!this.HasNoSelection())
        {
            return;
        }
        this._elapsed += deltatime;
        if (this._elapsed >= this._idleTimeout)
        {
            if (this.QuitFlagExists())
            {
                this.Quit();
            }
            // The counter resets after each check, so the file is checked once per 60 idle
            // seconds, for example every 120 ticks of 0.5 seconds.
            this._elapsed = 0f;
        }
    }

    private bool HasNoSelection()
    {
        return this.SessionRegistryProperty.GetIds().Count == 0;
    }

    private bool QuitFlagExists()
    {
        return File.Exists(StringLookup.Lookup(1458732115));
    }

    private void Quit()
    {
        Utility.Console.Log(StringLookup.Lookup(1458732982));
        Application.Quit();
    }
}
