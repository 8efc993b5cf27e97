/*
 * Makes the Light on this GameObject flicker by setting its intensity to a random value between
 * lowerIntensity and upperIntensity each time flickerSpeed seconds have built up.
 */
using UnityEngine;

public class Light_Flicker : MonoBehaviour
{
	[SerializeField]
	private float lowerIntensity = 3;

	[SerializeField]
	private float upperIntensity = 8;

	[SerializeField]
	private float flickerSpeed = 0.01f;

	private Light thisLight;
	private float timeSinceFlicker;

	private void Start()
	{
		thisLight = GetComponent<Light> ();

		if(thisLight == null)
		{
			this.enabled = false;
		}
	}

	private void Update()
	{
		timeSinceFlicker += Time.deltaTime;
		if (timeSinceFlicker >= flickerSpeed)
		{
			thisLight.intensity = Random.Range (lowerIntensity, upperIntensity);
			// Subtracting keeps any excess time, so the next change comes that much sooner.
			timeSinceFlicker -= flickerSpeed;
		}
	}
}
