/*
 * Primary and secondary GameObjects plus a string label.
 */
using UnityEngine;

internal interface PowerNode
{
    GameObject GetPrimaryObject();
    GameObject GetSecondaryObject();
    string GetLabel();
}
