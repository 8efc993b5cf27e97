// Stand-in for NGUI's UIButtonColor and UIButton: a button keeps its state and, when clicked while enabled, runs its onClick list.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled
    }

    public State state = State.Normal;
    public Color disabledColor = Color.grey;

    public virtual void SetState(State state, bool immediate)
    {
        this.state = state;
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled
    {
        get { return enabled && state != State.Disabled; }
        set
        {
            enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    // UICamera.Notify(gameObject, "OnClick", null) reaches here.
    void OnClick()
    {
        if (!isEnabled)
            return;
        UIButton previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = previous;
        }
    }
}
