/*
 * Lists bone transforms and stores a settable texture id.
 */
using System.Collections.Generic;
using UnityEngine;

interface ItemState
{
    List<Transform> bones { get; }

    int textureId { get; set; }
}
