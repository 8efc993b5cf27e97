/*
 * Single mutable state holder that implements many state interfaces at once. Each interface reads
 * or writes one private field, so every view of the same instance shares the same values. All
 * fields start at their defaults (false, 0 or Vector3.zero) until a setter runs. No method has
 * side effects beyond storing or returning its field.
 */
using UnityEngine;

sealed class TargetVisibilityState : IBlinkState, IBoolToggle, IDurationState, IFloatRange, ISpeedState, IDelayState, IThresholdState, IEnabledState, ILevelState, IOriginState, ITargetPositionState, ComponentLayout, ComponentStyle, IVisibilityState, AerofoilComponent, IFadeState
{
    /// <summary>
    /// Setters store values unchecked; ranges such as a non-negative duration or a 0 to 1 volume
    /// are left to callers.
    /// </summary>
    bool _isBlinking;
    bool _toggle;
    float _duration;
    float _rangeValue;
    float _speed;
    float _delay;
    float _threshold;
    bool _isEnabled;
    /// <summary>
    /// Level is a plain int with no bound applied here.
    /// </summary>
    int _level;
    Vector3 _origin;
    Vector3 _targetPosition;
    bool _isFading;
    float _fadeInTime;
    float _fadeOutTime;
    float _volume;
    float _pan;
    bool _isMuted;
    bool _offScreen;
    bool _inRange;

    public bool GetIsBlinking()
    {
        return _isBlinking;
    }

    public void SetIsBlinking(bool value)
    {
        _isBlinking = value;
    }

    public bool GetToggle()
    {
        return _toggle;
    }

    public void SetToggle(bool value)
    {
        _toggle = value;
    }

    public float GetDuration()
    {
        return _duration;
    }

    public void SetDuration(float value)
    {
        _duration = value;
    }

    public float GetRangeValue()
    {
        return _rangeValue;
    }

    public void SetRangeValue(float value)
    {
        _rangeValue = value;
    }

    public float GetSpeed()
    {
        return _speed;
    }

    public void SetSpeed(float value)
    {
        _speed = value;
    }

    public float GetDelay()
    {
        return _delay;
    }

    public void SetDelay(float value)
    {
        _delay = value;
    }

    public float GetThreshold()
    {
        return _threshold;
    }

    public void SetThreshold(float value)
    {
        _threshold = value;
    }

    public bool GetIsEnabled()
    {
        return _isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        _isEnabled = value;
    }

    public int GetLevel()
    {
        return _level;
    }

    public void SetLevel(int value)
    {
        _level = value;
    }

    public Vector3 GetOrigin()
    {
        return _origin;
    }

    public void SetOrigin(Vector3 value)
    {
        _origin = value;
    }

    public Vector3 GetTargetPosition()
    {
        return _targetPosition;
    }

    public void SetTargetPosition(Vector3 value)
    {
        _targetPosition = value;
    }

    public bool GetIsFading()
    {
        return _isFading;
    }

    public void SetIsFading(bool value)
    {
        _isFading = value;
    }

    public float GetFadeInTime()
    {
        return _fadeInTime;
    }

    public void SetFadeInTime(float value)
    {
        _fadeInTime = value;
    }

    public float GetFadeOutTime()
    {
        return _fadeOutTime;
    }

    public void SetFadeOutTime(float value)
    {
        _fadeOutTime = value;
    }

    public float GetVolume()
    {
        return _volume;
    }

    public void SetVolume(float value)
    {
        _volume = value;
    }

    public float GetPan()
    {
        return _pan;
    }

    public void SetPan(float value)
    {
        _pan = value;
    }

    public bool GetIsMuted()
    {
        return _isMuted;
    }

    public void SetIsMuted(bool value)
    {
        _isMuted = value;
    }

    public bool GetOffScreen()
    {
        return _offScreen;
    }

    /// <summary>
    /// Off-screen has a write-only property here and two read paths, GetOffScreen and offScreen,
    /// all backed by _offScreen.
    /// </summary>
    public bool isOffScreen
    {
        set { _offScreen = value; }
    }

    public bool GetInRange()
    {
        return _inRange;
    }

    /// <summary>
    /// In-range follows the same split: the isInRange setter writes the field that GetInRange and
    /// inRange read.
    /// </summary>
    public bool isInRange
    {
        set { _inRange = value; }
    }

    public bool offScreen
    {
        get { return _offScreen; }
    }

    public bool inRange
    {
        get { return _inRange; }
    }

    /// <summary>
    /// These camera and physics fields belong to the later interfaces and are likewise plain stored
    /// values, read back unchanged.
    /// </summary>
    float _cameraAngle;
    bool _reversed;
    float _mass;
    float _drag;
    float _angularDrag;

    public float GetCameraAngle()
    {
        return _cameraAngle;
    }

    public void SetCameraAngle(float cameraAngle)
    {
        _cameraAngle = cameraAngle;
    }

    public void SetReversed(bool reversed)
    {
        _reversed = reversed;
    }

    public float GetMass()
    {
        return _mass;
    }

    public void SetMass(float mass)
    {
        _mass = mass;
    }

    public float GetDrag()
    {
        return _drag;
    }

    public void SetDrag(float drag)
    {
        _drag = drag;
    }

    public float GetAngularDrag()
    {
        return _angularDrag;
    }

    public void SetAngularDrag(float angularDrag)
    {
        _angularDrag = angularDrag;
    }
}
