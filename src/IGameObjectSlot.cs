/*
 * One GameObject slot, read with GetSlotObject and replaced with SetSlotObject.
 */
using UnityEngine;

interface IGameObjectSlot
{
    GameObject GetSlotObject();
    void SetSlotObject(GameObject slotObject);
}
