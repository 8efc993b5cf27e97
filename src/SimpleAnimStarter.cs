/*
 * Plays the Animator state named stateName on start and again on every enable. It does nothing if
 * there is no Animator.
 */
using UnityEngine;

public class SimpleAnimStarter : MonoBehaviour
{
    public string stateName;

    /// <summary>
    /// On first activation Unity runs OnEnable before Start, so the state is played twice.
    /// </summary>
    void Start()
	{
		PlayAnimation();
	}

    void OnEnable()
    {
        PlayAnimation();
    }

    void PlayAnimation()
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.Play(stateName);
        }
    }
}
