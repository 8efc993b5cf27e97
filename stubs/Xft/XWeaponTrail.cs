// Stand-in for Xft's XWeaponTrail: a weapon's trail effect, switched on and off by enabling it; its mesh object holds nothing to draw.
using UnityEngine;

namespace Xft
{
    public class XWeaponTrail : MonoBehaviour
    {
        GameObject meshObject;

        public GameObject MMeshObj
        {
            get
            {
                if (meshObject == null)
                    meshObject = new GameObject("XWeaponTrailMesh");
                return meshObject;
            }
        }
    }
}
