// Stand-in for NGUI's UIPopupList: a list of items with their data; choosing one is setting value, which runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string selection;

    public string value
    {
        get { return selection; }
        set
        {
            if (selection == value)
                return;
            selection = value;
            UIPopupList previous = current;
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

    // The data of the chosen item.
    public object data
    {
        get
        {
            int index = items.IndexOf(selection);
            return index < 0 || index >= itemData.Count ? null : itemData[index];
        }
    }

    public void AddItem(string text, object data)
    {
        items.Add(text);
        itemData.Add(data);
    }

    public void Clear()
    {
        items.Clear();
        itemData.Clear();
    }
}
