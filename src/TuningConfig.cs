/*
 * Reads thirteen float tuning values from a string-keyed dictionary once, in the constructor, and
 * exposes each through a getter. The setters are private, so the values are fixed after
 * construction. Each key comes from StringLookup.Lookup of an id, and ReadValue converts whatever
 * object is stored to double and then narrows it to float. Any missing key throws, so no partially
 * filled object is produced.
 */
using System;
using System.Collections.Generic;

internal sealed class TuningConfig : TuningBase
{
    /// <summary>
    /// Values are read in order from 01 to 13. The first missing key throws and the later keys are
    /// never read, and a null dictionary fails on the first read.
    /// </summary>
    public TuningConfig(Dictionary<string, object> values)
    {
        SetTuningValue01(ReadValue(values, StringLookup.Lookup(1458757316)));
        SetTuningValue02(ReadValue(values, StringLookup.Lookup(1458757163)));
        SetTuningValue03(ReadValue(values, StringLookup.Lookup(1458757137)));
        SetTuningValue04(ReadValue(values, StringLookup.Lookup(1458757122)));
        SetTuningValue05(ReadValue(values, StringLookup.Lookup(1458757226)));
        SetTuningValue06(ReadValue(values, StringLookup.Lookup(1458757213)));
        SetTuningValue07(ReadValue(values, StringLookup.Lookup(1458757198)));
        SetTuningValue08(ReadValue(values, StringLookup.Lookup(1458758061)));
        SetTuningValue09(ReadValue(values, StringLookup.Lookup(1458758034)));
        SetTuningValue10(ReadValue(values, StringLookup.Lookup(1458758023)));
        SetTuningValue11(ReadValue(values, StringLookup.Lookup(1458758120)));
        SetTuningValue12(ReadValue(values, StringLookup.Lookup(1458758099)));
        SetTuningValue13(ReadValue(values, StringLookup.Lookup(1458758086)));
    }

    /// <summary>
    /// Each getter returns the value stored at construction for the key read by the matching
    /// private setter in the constructor.
    /// </summary>
    public float GetTuningValue01()
    {
        return _tuningValue01;
    }

    void SetTuningValue01(float value)
    {
        _tuningValue01 = value;
    }

    public float GetTuningValue02()
    {
        return _tuningValue02;
    }

    void SetTuningValue02(float value)
    {
        _tuningValue02 = value;
    }

    public float GetTuningValue03()
    {
        return _tuningValue03;
    }

    void SetTuningValue03(float value)
    {
        _tuningValue03 = value;
    }

    public float GetTuningValue04()
    {
        return _tuningValue04;
    }

    void SetTuningValue04(float value)
    {
        _tuningValue04 = value;
    }

    public float GetTuningValue05()
    {
        return _tuningValue05;
    }

    void SetTuningValue05(float value)
    {
        _tuningValue05 = value;
    }

    public float GetTuningValue06()
    {
        return _tuningValue06;
    }

    void SetTuningValue06(float value)
    {
        _tuningValue06 = value;
    }

    public float GetTuningValue07()
    {
        return _tuningValue07;
    }

    void SetTuningValue07(float value)
    {
        _tuningValue07 = value;
    }

    public float GetTuningValue08()
    {
        return _tuningValue08;
    }

    void SetTuningValue08(float value)
    {
        _tuningValue08 = value;
    }

    public float GetTuningValue09()
    {
        return _tuningValue09;
    }

    void SetTuningValue09(float value)
    {
        _tuningValue09 = value;
    }

    public float GetTuningValue10()
    {
        return _tuningValue10;
    }

    void SetTuningValue10(float value)
    {
        _tuningValue10 = value;
    }

    public float GetTuningValue11()
    {
        return _tuningValue11;
    }

    void SetTuningValue11(float value)
    {
        _tuningValue11 = value;
    }

    public float GetTuningValue12()
    {
        return _tuningValue12;
    }

    void SetTuningValue12(float value)
    {
        _tuningValue12 = value;
    }

    public float GetTuningValue13()
    {
        return _tuningValue13;
    }

    void SetTuningValue13(float value)
    {
        _tuningValue13 = value;
    }

    float ReadValue(Dictionary<string, object> values, string key)
    {
        if (values.ContainsKey(key))
        {
            return (float)Convert.ToDouble(values[key]);
        }

        // Every missing key raises a plain Exception with the same looked-up message, whichever
        // key was absent.
        throw new Exception(StringLookup.Lookup(1458757933));
    }

    /// <summary>
    /// One field per tuning value, each written only by its private setter during construction.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    float _tuningValue01;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    float _tuningValue02;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    float _tuningValue03;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    float _tuningValue04;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    float _tuningValue05;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    float _tuningValue06;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    float _tuningValue07;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    float _tuningValue08;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    float _tuningValue09;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    float _tuningValue10;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    float _tuningValue11;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    float _tuningValue12;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    float _tuningValue13;
}
