/*
 * Gives a first and a second GameObject.
 */
using UnityEngine;

internal interface InputData
{
    GameObject GetFirstObject();
    GameObject GetSecondObject();
}
