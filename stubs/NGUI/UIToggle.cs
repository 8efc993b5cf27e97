// Stand-in for NGUI's UIToggle: a checkbox whose value a click flips; onChange runs when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool state;

    public bool value
    {
        get { return state; }
        set
        {
            if (state == value)
                return;
            state = value;
            UIToggle previous = current;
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

    void OnClick()
    {
        if (enabled)
            value = !value;
    }
}
