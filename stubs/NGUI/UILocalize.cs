// Stand-in for NGUI's UILocalize: keeps its label's text on the current language's string for its key.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key;

    // Sets the text of the label on this object.
    public string value
    {
        set
        {
            UILabel label = GetComponent<UILabel>();
            if (label != null)
                label.text = value;
        }
    }

    void OnEnable()
    {
        Localization.onLocalize += OnLocalize;
        OnLocalize();
    }

    void OnDisable()
    {
        Localization.onLocalize -= OnLocalize;
    }

    void OnLocalize()
    {
        if (!string.IsNullOrEmpty(key))
            value = Localization.Get(key);
    }
}
