/*
 * Accepts one GameObject through ReceiveGameObject and returns nothing.
 */
using UnityEngine;

interface IGameObjectReceiver
{
    void ReceiveGameObject(GameObject received);
}
