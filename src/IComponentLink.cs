/*
 * Points to a supporting parent GameObject, read-only.
 */
using UnityEngine;

interface IComponentLink
{
    GameObject supportParent { get; }
}
