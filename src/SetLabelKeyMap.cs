/*
 * Shows the key bound to actionName on the sibling UILabel, refreshed every time the object is
 * enabled.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
class SetLabelKeyMap : MonoBehaviour
{
    public string actionName;
    UILabel label;

    void Awake()
    {
        label = GetComponent<UILabel>();

    }

    void OnEnable()
    {
        label.text = PlayerInputService.GetInstance().GetButtonKeyLabel(actionName);
    }
}
