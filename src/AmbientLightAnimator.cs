/*
 * Copies its field into the global ambient light intensity every frame.
 */
using UnityEngine;

public class AmbientLightAnimator : MonoBehaviour
{
    public float ambientIntensity = 1.0f;

	
    void Update () {
        RenderSettings.ambientIntensity = ambientIntensity;
    }

}
