/*
 * Applies a one-time impulse to a rigidbody at a world point when executed. Only the direction of
 * the stored force counts, because it is normalized and then scaled by the stored strength.
 */
using Svelto.Command;

sealed class ApplyForceCommand : ICommand
{
    readonly UnityEngine.Rigidbody _rigidbody;
    readonly UnityEngine.Vector3 _force, _point;
    readonly float _strength;

    public ApplyForceCommand(UnityEngine.Rigidbody rb, UnityEngine.Vector3 force, float strength, UnityEngine.Vector3 point)
    {
        _rigidbody = rb;
        _force = force;
        _strength = strength;
        _point = point;
    }

    public void Execute()
    {
        // If the rigidbody is destroyed or was never set, Execute does nothing.
        if (_rigidbody != null)
            _rigidbody.AddForceAtPosition(_force.normalized * _strength, _point, UnityEngine.ForceMode.Impulse);
    }
}
