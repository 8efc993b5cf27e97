/*
 * Shows a label with a message, then hides itself after flashTime seconds unless Show was asked to
 * persist; SetActive toggles both this component and its GameObject.
 */
using UnityEngine;

internal sealed class PanelFlasher : MonoBehaviour
{
	public UILabel label;
	public float flashTime = 1f;

	private float _hideUserNotFoundTimer = 0f;
	private bool _persist = false;

	// Use this for initialization
	void Start ()
	{
		// Skips the startup hide when Show ran before Start, since the timer or persist flag is
		// then already set.
		if (!_persist && (_hideUserNotFoundTimer == 0))
		{
			SetActive(false);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (!_persist)
		{
			if (_hideUserNotFoundTimer > 0)
			{
				_hideUserNotFoundTimer -= Time.deltaTime;
				if (_hideUserNotFoundTimer <= 0)
				{
					SetActive (false);
				}
			}
		}
	}

	public void Show(string message, bool shouldPersist = false)
	{
		if (label != null)
		{
			label.text = message;
		}

		SetActive(true);

		if (!shouldPersist)
			_hideUserNotFoundTimer = flashTime;

		_persist = shouldPersist;
	}

	private void SetActive(bool value)
	{
		enabled = value;
		gameObject.SetActive(value);
	}
}
