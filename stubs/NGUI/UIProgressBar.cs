// Stand-in for NGUI's UIProgressBar and UISlider: a value from 0 to 1 that runs onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    float progress = 1f;

    public float value
    {
        get { return progress; }
        set { Set(value, true); }
    }

    public void Set(float value, bool notify = true)
    {
        value = Mathf.Clamp01(value);
        if (progress == value)
            return;
        progress = value;
        if (notify)
            ForceUpdate();
    }

    /// <summary>
    /// NGUI's ForceUpdate only redraws the bar; here it runs onChange instead.
    /// </summary>
    public void ForceUpdate()
    {
        UIProgressBar previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = previous;
        }
    }
}

public class UISlider : UIProgressBar
{
}
