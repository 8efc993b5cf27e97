/*
 * Stores one settable Vector3 force point component.
 */
using UnityEngine;

interface IForcePointComponent
{
    Vector3 forcePointComponentTS { get; set; }
}
