/*
 * Fills the sibling UIPopupList with localized strings for the serialized keys, using each key's
 * list index as the item data, and rebuilds it whenever Localization raises onLocalize until the
 * object is destroyed.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;

public class UIPopUpListLocalize : MonoBehaviour
{
    [SerializeField]
    private List<string> keys;

    private UIPopupList _popUpList;

    public UIPopUpListLocalize() { }

    private void Awake()
    {
        _popUpList = GetComponent<UIPopupList>();

        UpdatePopUpList();
        Localization.onLocalize += OnLanguageChanged;
    }

    private void OnDestroy()
    {
        Localization.onLocalize -= OnLanguageChanged;
    }

    private void UpdatePopUpList()
    {
        // Clearing first stops a language change from appending a second copy of every item.
        _popUpList.Clear();

        for (int i = 0; i < keys.Count; ++i)
        {
            _popUpList.AddItem(StringTable.Instance.GetString(keys[i]), i);
        }
    }

    private void OnLanguageChanged()
    {
        UpdatePopUpList();
    }
}
