/*
 * Advances a particle system's start rotation each frame at a set rate, keeping it within 0 to
 * 360, and removes this component if no particle system is present.
 */
using UnityEngine;

/// <summary>
/// Continuously changes start rotation of a particle in the specified direction.
/// 
/// <see cref="rotationRate"/>
/// </summary>
internal class RotateParticle : MonoBehaviour
{
    [Tooltip("Changes Start Rotation by rotationRate degrees per second")]
    public float rotationRate = 360;

    private float _currentRotation;

    private ParticleSystem _particle;

    private void Awake()
    {
        _particle = GetComponent<ParticleSystem>();
        if (_particle == null)
        {
            Utility.Console.LogError("No particle system found on object");
            // Destroying the component here stops Update from running against a null system.
            Destroy(this);
            return;
        }

        _currentRotation = _particle.startRotation;
    }

    private void Update()
    {
        _currentRotation += rotationRate * Time.deltaTime;
        // Wraps the accumulated angle for negative or large steps, e.g. 350 plus 20 gives 370,
        // then 10.
        while (_currentRotation < 0)
        {
            _currentRotation += 360;
        }

        while (_currentRotation > 360)
        {
            _currentRotation -= 360;
        }

        _particle.startRotation = _currentRotation;
    }
}
