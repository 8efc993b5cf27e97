// Stand-in for NGUI's UIInput: a text field; setting value is typing (onChange runs), Submit() is the Return key (onSubmit runs).
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType
    {
        Standard,
        AutoCorrect,
        Password
    }

    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public static UIInput current;

    public InputType inputType = InputType.Standard;
    public OnValidate onValidate;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    string text = string.Empty;

    public string value
    {
        get { return text; }
        set
        {
            if (value == null)
                value = string.Empty;
            if (text == value)
                return;
            text = value;
            Raise(onChange);
        }
    }

    public bool isSelected
    {
        get { return UICamera.selectedObject == gameObject; }
        set
        {
            if (value)
                UICamera.selectedObject = gameObject;
            else if (isSelected)
                UICamera.selectedObject = null;
        }
    }

    public void Submit()
    {
        Raise(onSubmit);
    }

    void Raise(List<EventDelegate> list)
    {
        UIInput previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(list);
        }
        finally
        {
            current = previous;
        }
    }
}
