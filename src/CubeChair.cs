/*
 * Holds near and far distance limits and a cosine angle threshold, set in the inspector.
 */
using UnityEngine;


using Svelto.ES.Legacy;



internal sealed class CubeChair : MonoBehaviour, IComponent
{

    public float nearDistanceCheck;

    public float farDistanceCheck;

    public float cosineAngleCheck;

}
