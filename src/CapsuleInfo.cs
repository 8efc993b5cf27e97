/*
 * Gives head and body objects, a transform list and a settable integer index.
 */
using System.Collections.Generic;
using UnityEngine;

internal interface CapsuleInfo
{
    GameObject GetHeadObject();
    GameObject GetBodyObject();
    List<Transform> GetTransforms();
    int GetIndex();
    void SetIndex(int index);
}
