// Stand-in for NGUI's UIInput: a text field; setting value is typing (onChange runs), a click gives it the focus and Return (or Submit()) runs onSubmit.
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

    public UILabel label;
    public Color activeTextColor = Color.white;
    public Color defaultColor = Color.white;
    public Color caretColor = Color.white;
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
            UpdateLabel();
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

    // Shows the text on the field's label.
    public void UpdateLabel()
    {
        if (label != null)
            label.text = text;
    }

    // A click gives the field the focus, and the field with the focus hears the Return key.
    void OnClick()
    {
        isSelected = true;
    }

    void Update()
    {
        if (isSelected && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)))
            ProcessEvent(new Event { keyCode = Input.GetKeyDown(KeyCode.Return) ? KeyCode.Return : KeyCode.KeypadEnter });
    }

    // A key typed into the field: Return submits, Backspace erases, a character goes through onValidate and is added.
    public virtual bool ProcessEvent(Event ev)
    {
        if (ev.keyCode == KeyCode.Return || ev.keyCode == KeyCode.KeypadEnter)
        {
            Submit();
            return true;
        }
        if (ev.keyCode == KeyCode.Backspace)
        {
            if (text.Length > 0)
                value = text.Substring(0, text.Length - 1);
            return true;
        }
        char c = ev.character;
        if (c == '\0')
            return false;
        if (onValidate != null)
            c = onValidate(text, text.Length, c);
        if (c != '\0')
            value = text + c;
        return true;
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
