/*
 * Returns two GameObjects through separate getters, neither settable here.
 */
using UnityEngine;

interface IGameObjectPair
{
    GameObject GetFirstObject();
    GameObject GetSecondObject();
}
