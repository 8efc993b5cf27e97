/*
 * Stores a settable root GameObject.
 */
using UnityEngine;

interface SensorComponent
{
    GameObject Root { get; set; }
}
