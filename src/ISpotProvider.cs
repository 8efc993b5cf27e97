/*
 * Returns one Camera, read-only.
 */
using UnityEngine;

interface ISpotProvider
{
    Camera GetCamera();
}
