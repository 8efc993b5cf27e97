/*
 * Loops the Animation on this GameObject and, when the object is re-enabled, resumes the clip from
 * the time recorded on the last frame it ran.
 */
using UnityEngine;

public class LoadingIconAnimation : MonoBehaviour
{
	private Animation _animation;
	private float _lastTime;
	private AnimationState _state;
	
	void Awake()
	{
		_animation = this.gameObject.GetComponent<Animation>();
		_animation.wrapMode = WrapMode.Loop;
	}
	
	void OnEnable()
	{
		_animation.Play();
		_state = _animation[ _animation.clip.name ];
		_state.time = _lastTime;
	}

	void Update()
	{
		_lastTime = _state.time;
	}
}
