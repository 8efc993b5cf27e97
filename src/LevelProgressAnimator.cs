/*
 * Animates the post-match experience bar and level number. The expected call order is Bind, then
 * the LoadLevelThresholds coroutine, then SetLevelData, and finally OnLevelUpEvent. Per-level
 * experience thresholds are loaded into a dictionary keyed by level. From the result table,
 * RefreshLevel first snaps the bars to the pre-gain state. StartProgressAnimation then builds a
 * DOTween sequence that fills the bar once per level crossed and then fills up to the final
 * fraction. The tween reads and writes the progress bar's fillAmount directly, so the bar itself
 * holds the animated value. The same setter also drives a Fabric audio parameter.
 */
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using DG.Tweening.Core;

using Mothership.GUI;

using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class LevelProgressAnimator
{
    #region Injects

    [Inject] internal IServiceRequestFactory       RequestFactory        { private get; set; }

    [Inject] internal LoadingScreenController      UiBlocker             { private get; set; }

    #endregion

    #region Binding

    public void Bind(BattleExperienceLevelView _battleExperienceLevelView)
    {
        _ExperienceLevelView   = _battleExperienceLevelView;

        // Builds the tween delegates once, so every tween built later shares the same getter,
        // setter and callbacks.
        _doTweeninAwake();
    }
    
    #endregion

    #region Public methods

    public IEnumerator LoadLevelThresholds()
    {
        // The blocker stays shown until the request finishes. The wait sequence also shows and
        // hides it through its own callbacks.
        UiBlocker.Show("LoadConfigExperienceLevelProcess", false);

        var experienceLevelService = RequestFactory.Create<LevelThresholdsRequest>();
        var task                   = new TaskService<IDictionary<uint, uint>>(experienceLevelService);

        yield return new TaskWaitSequence(task,
                                          () => UiBlocker.Show("LoadConfigExperienceLevelProcess", false),
                                          () => UiBlocker.Hide("LoadConfigExperienceLevelProcess")).GetEnumerator();

        UiBlocker.Hide("LoadConfigExperienceLevelProcess");

        // Until this assignment, _experienceLimit is null, so RefreshLevel and
        // StartProgressAnimation must not run before the coroutine ends.
        _experienceLimit = task.result;
    }

    public void OnLevelUpEvent(object progressData)
    {
        if (progressData is BattleExperienceShownMessage)
        {
            // Snaps the bars to the starting state before the animation begins from that state.
            RefreshLevel();
            StartProgressAnimation(_ExperienceLevelView.animationDelay);
        }
    }

    public void SetLevelData(BrawlInfo _experienceAndCurrency)
    {
        _resultTable = _experienceAndCurrency;
    }

    #endregion

    #region Private methods

    internal void RefreshLevel()
    {
        int _level          = _resultTable.GetData<int>(7, 0);
        // prevLevelValue is the value at slot 7 minus the value at slot 8, the level the bar
        // starts from.
        int  prevLevelValue = _level - _resultTable.GetData<int>(8, 0);

        // At or past the last threshold there is no next level to interpolate toward, so the bars
        // show the current level with zero progress.
        if (_level >= _experienceLimit.Count - 1)
        {
            _processProgress(_level, 0);
        }
        else
        {
            int experience     = _resultTable.GetData<int>(6, 0);
            int levelDeltaValue = experience - _resultTable.GetData<int>(5, 0);
            // Starts the bar at the fraction reached before the gain. For example, if slot 6 is
            // 250 and slot 5 is 100, the fraction is computed for 150 within prevLevelValue's
            // band.
            _processProgress(prevLevelValue, _interpolateValue(prevLevelValue, levelDeltaValue));
        }

        if (_level > prevLevelValue)
        {
            AnalyticsEvents.SendLevelUp(_level);
        }
    }

    private void _processProgress(int value, float progress)
    {
        // A running sequence would keep writing to the bar, so it is stopped first.
        if (_tween != null)
        {
            _killTween();
        }

        _ExperienceLevelView.numberLabel.color = _ExperienceLevelView.previousProgressBar.color;

        // Sets the background bar and the animated bar to the same fraction, so the fill starts
        // with no visible gap.
        _setProgressImmediate(progress);
        _doTweenSetter.Invoke(progress);
        _setCurrentLevelValue(value);
    }

    internal void StartProgressAnimation(float delaySeconds)
    {
        var m_Level     = _resultTable.GetData<int>(7, 0);
        var prevLevelValue = m_Level - _resultTable.GetData<int>(8, 0);
        // Skips the animation when the starting level has no next threshold.
        if (prevLevelValue + 1 < _experienceLimit.Count)
        {
            var experience = _resultTable.GetData<int>(6, 0);
            _processFill(m_Level, _interpolateValue(m_Level, experience), delaySeconds);
        }
    }

    private void _processFill(int levelValue, float progress, float delaySeconds)
    {
        _tween = DOTween.Sequence();

        if (delaySeconds > 0f)
        {
            _tween.AppendInterval(delaySeconds);
        }

        _tween.AppendCallback(_playLevelLabelTweenCallback);

        float _fillDuration;

        // The level number counts upward during the animation, so each level still to reach adds
        // one full-bar tween that ends in _levelUp.
        if (_currentLevelNumber < levelValue)
        {
            // The first segment only covers what is left of the current bar. For example, with
            // levelFillDuration 2 and a bar at 0.25, it lasts 1.5s. Each later full level lasts
            // 2s.
            _fillDuration = _ExperienceLevelView.levelFillDuration * (1f - _doTweenGetter());
            for (int i = _currentLevelNumber; i < levelValue; i++)
            {
                _tween.Append(DOTween.To(_doTweenGetter, _doTweenSetter, 1.0f, _fillDuration).SetEase(Ease.Linear).OnComplete(_tweenCompleteCallback));
                _fillDuration = _ExperienceLevelView.levelFillDuration;
            }

            // The final partial segment is scaled by the target fraction, for example 2 × 0.5 =
            // 1s.
            _fillDuration = _ExperienceLevelView.levelFillDuration * progress;
        }
        else
        {
            _fillDuration = _ExperienceLevelView.levelFillDuration * (progress - _doTweenGetter());
        }

        // Append returns the sequence, so _tweenFinishCallback fires when the whole sequence
        // completes, not only this segment.
        _tween.Append(DOTween.To(_doTweenGetter, _doTweenSetter, progress, _fillDuration))
              .OnComplete(_tweenFinishCallback);

        _tween.Play();
    }

    private float _interpolateValue(int level, int experience)
    {
        // Thresholds must be keyed 0 to Count-1. For example, thresholds 100 and 300 with
        // experience 150 give (150-100)/(300-100) = 0.25. Past the last band the result is 0.
        if (level + 1 < _experienceLimit.Count) {
            int basisLevelExp = (int) _experienceLimit[(uint) level];
            int nextLevelExp  = (int) _experienceLimit[(uint) (level + 1)];

            float interpolatedValue = (float) (experience - basisLevelExp) / (nextLevelExp - basisLevelExp);

            return interpolatedValue;
        }

        return 0f;
    }

    #endregion

    #region Do tween

    private BattleExperienceLevelView _ExperienceLevelView;

    private Sequence                  _tween;

    private DOGetter<float>           _doTweenGetter;
    private DOSetter<float>           _doTweenSetter;
    private TweenCallback             _tweenCompleteCallback;
    private TweenCallback             _tweenFinishCallback;
    private TweenCallback             _playLevelLabelTweenCallback;

    private void _doTweeninAwake()
    {
        _doTweenGetter = __ProgressGetter;

        // Besides the bar, every value written is also pushed to the fill sound's audio parameter,
        // so the sound tracks the animation.
        _doTweenSetter = (v) =>
        {
            _ExperienceLevelView.progressBar.fillAmount = v;
            _progressBarValueSetter(v);
        };

        _tweenFinishCallback = _progressBarTweenComplete;

        _playLevelLabelTweenCallback = _progressBarTweenStart;

        _tweenCompleteCallback = _levelUp;
    }

    private void _killTween()
    {
        // Nulling the field after the kill lets _processProgress tell whether a sequence is still
        // live.
        _tween.Kill();
        _tween = null;
    }

    #endregion

    #region Fields

    /// <summary>
    /// Maps level to the experience needed to reach it. It is set only by LoadLevelThresholds.
    /// </summary>
    private IDictionary<uint, uint> _experienceLimit;

    private BrawlInfo _resultTable;

    /// <summary>
    /// Tracks the level shown on the label. It is written only through _setCurrentLevelValue, which
    /// keeps the label text in sync.
    /// </summary>
    private int _currentLevelNumber;

    #endregion

    #region Properties

    private int _CurrentLevelNumber
    {
        get { return _currentLevelNumber; }
    }

    private void _setCurrentLevelValue(int value)
    {
        _currentLevelNumber             = value;
        _ExperienceLevelView.numberLabel.text = value.ToString();
    }

    private void _setProgressImmediate(float value)
    {
        _ExperienceLevelView.previousProgressBar.fillAmount = value;
    }

    /// <summary>
    /// Runs when each full-level segment completes. It empties both bars for the next level,
    /// advances the number and recolors the label to mark the level-up.
    /// </summary>
    private void _levelUp()
    {
        _setProgressImmediate(0f);
        _doTweenSetter.Invoke(0f);
        _setCurrentLevelValue(_CurrentLevelNumber + 1);
        _ExperienceLevelView.numberLabel.color = _ExperienceLevelView.progressBar.color;

        _progressBarTweenLevelUp();
    }

    #endregion

    #region Audio

    internal void _progressBarTweenStart()
    {
        // Paired with _progressBarTweenComplete, which stops the same event when the sequence
        // completes.
        Fabric.EventManager.Instance.PostEvent("SFX/GUI/PostMatch/XP/Fill_Fx", (Fabric.EventAction.PlaySound), null, this._ExperienceLevelView.gameObject);
    }

    internal void _progressBarTweenComplete()
    {
        Fabric.EventManager.Instance.PostEvent("SFX/GUI/PostMatch/XP/Fill_Fx", (Fabric.EventAction.StopSound), null, this._ExperienceLevelView.gameObject);
    }

    internal void _progressBarValueSetter(float value)
    {
        Fabric.EventManager.Instance.SetParameter("SFX/GUI/PostMatch/XP/Fill_Fx", "PostMatch_XP_Progress", value, this._ExperienceLevelView.gameObject);
    }

    internal void _progressBarTweenLevelUp()
    {
        Fabric.EventManager.Instance.PostEvent("SFX/GUI/PostMatch/XP/Level_Up_Fx", (Fabric.EventAction.PlaySound), null, this._ExperienceLevelView.gameObject);
    }

    #endregion

    #region Progress getter

    private float __ProgressGetter()
    {
        return this._ExperienceLevelView.progressBar.fillAmount;
    }

    #endregion
}
