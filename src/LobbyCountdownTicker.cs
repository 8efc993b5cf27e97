/*
 * Runs a lobby start countdown on real time. StartCountdown stores the duration and a time stamp.
 * While a view is set, the countdown is running and test mode is off, each Tick subtracts the real
 * time elapsed, clamps the result at zero and shows it. FinishCountdown closes the view, turns on
 * test mode so ticks stop updating, and fires its callback once.
 */
using System;
using Simulation;
using UnityEngine;

internal sealed class LobbyCountdownTicker : Svelto.Ticker.Legacy.ITickable, Svelto.Ticker.Legacy.ITickableBase
{
    private bool _isTestMode;

    private void SetTestMode(bool value)
    {
        this._isTestMode = value;
    }

    private LobbyGameStartView _lobbyView;

    private float _remaining;

    private float _lastTime;

    private bool _isRunning;

    /// <summary>
    /// Starts as an empty action so the first FinishCountdown runs even with no subscriber. It is
    /// set to null after firing, so later calls return early.
    /// </summary>
    public Action OnCountdownFinished = new Action(delegate ()
    {
    });

    public LobbyCountdownTicker()
    {
        this.SetTestMode(WorldSwitchController.GetGameMode() == GameModeType.TestMode);
    }

    public bool IsTestMode()
    {
        return this._isTestMode;
    }

    public void SetLobbyView(LobbyGameStartView view)
    {
        this._lobbyView = view;
        view.gameObject.SetActive(WorldSwitchController.IsMultiplayerTarget());
    }

    public void Tick(float deltaTime)
    {
        if (this._lobbyView != null && this._isRunning && !this.IsTestMode())
        {
            // Uses realtimeSinceStartup, not deltaTime, so Time.timeScale has no effect. Example:
            // last stamp 10.0, now 10.5 and 3 remaining leaves 2.5. Reaching zero does not call
            // FinishCountdown.
            float num = Time.realtimeSinceStartup - this._lastTime;
            this._remaining -= num;
            this._remaining = Mathf.Max(this._remaining, 0f);
            this._lobbyView.SetTimer(this._remaining);
            this._lastTime = Time.realtimeSinceStartup;
        }
    }

    public void FinishCountdown()
    {
        if (this.OnCountdownFinished == null)
        {
            return;
        }
        Utility.Console.BatchLog = true;
        Utility.Console.Log(StringLookup.Lookup(1458820716));
        if (this._lobbyView != null)
        {
            this._lobbyView.Close();
        }
        // Setting test mode stops Tick from updating even though _isRunning stays true.
        this.SetTestMode(true);
        this.OnCountdownFinished.Invoke();
        this.OnCountdownFinished = null;
    }

    public void CloseLobbyView()
    {
        if (this._lobbyView != null)
        {
            this._lobbyView.Close();
        }
        this.SetTestMode(true);
    }

    public void StartCountdown(float duration)
    {
        this._remaining = duration;
        this._isRunning = true;
        // The stamp is reset so the first Tick measures from the start of this countdown, not from
        // an earlier one.
        this._lastTime = Time.realtimeSinceStartup;
    }
}
