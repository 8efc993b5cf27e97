/*
 * Deactivates its object after timeInSeconds of active time, then resets the timer so the next
 * activation starts from zero.
 */
using UnityEngine;

public class HideAfterSomeTime : MonoBehaviour
{
	private void Update()
	{
		this._timer += Time.deltaTime;
		if (this._timer >= this.timeInSeconds)
		{
			this._timer = 0f;
			base.gameObject.SetActive(false);
		}
	}

	[SerializeField]
	private float timeInSeconds;

	private float _timer;
}
