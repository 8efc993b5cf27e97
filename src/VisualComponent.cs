/*
 * Target GameObject together with a string label.
 */
using UnityEngine;

internal interface VisualComponent
{
    GameObject GetTargetObject();
    string GetTargetLabel();
}
