/*
 * Plays a named state on this object's Animation component, fetching the component again on each
 * Play call.
 */
using UnityEngine;

class AnimationPlayer : MonoBehaviour
{
    private Animation _animation;

    // Use this for initialization
    void Start()
    {
        _animation = GetComponent<Animation>();
    }

    public void Play(string stateName)
    {
        _animation = GetComponent<Animation>();
        _animation.Play(stateName);
    }
}
