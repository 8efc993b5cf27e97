/*
 * Sets the UIInput's value to the string table entry for stringKey at Start and again on each
 * Localization.onLocalize event.
 */
#region

using Mothership;
using UnityEngine;

#endregion

namespace Mothership
{
  [RequireComponent(typeof(UIInput))]
  internal class UILocalizeUIInputStartingValue : MonoBehaviour
  {
    public string stringKey;

    UIInput _input;

    void Start()
    {
      _input = GetComponent<UIInput>();

      UpdateStartingValueString();

      Localization.onLocalize += UpdateStartingValueString;
    }

    void OnDestroy()
    {
      // Removing the handler stops localization events from reaching a destroyed component.
      Localization.onLocalize -= UpdateStartingValueString;
    }

    void UpdateStartingValueString()
    {
      _input.value = StringTable.Instance.GetString(stringKey);
    }
  }
}
