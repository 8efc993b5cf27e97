using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// A ping that a player put on the map: a marker with an outline and the name of the player
	/// who pinged. Seen from further away it grows and fades, by the percentages set on it for
	/// each unit of the camera's distance, starting from its colour and scale when it appears.
	/// </summary>
	internal sealed class MapPingComponent : MonoBehaviour, MapPingComponent2
	{
		public Renderer pingRenderer;

		public Renderer outlineRenderer;

		public UILabel pingLabel;

		public float decreasingColorPercentage;

		public float scalingUpPercentage;

		private Color initialColor;

		private Vector3 initialScale;

		private void Awake()
		{
			initialColor = pingRenderer.material.color;
			initialScale = transform.localScale;
		}

		public Color GetMapPingInitialColor()
		{
			return initialColor;
		}

		public Vector3 GetMapPingInitialScale()
		{
			return initialScale;
		}

		public float GetCameraDistance()
		{
			return Vector3.Distance(Camera.main.transform.position, transform.position);
		}

		public float GetDecresingColorPercentage()
		{
			return decreasingColorPercentage;
		}

		public float GetScalingUpPercentage()
		{
			return scalingUpPercentage;
		}

		public void SetMapPingScale(Vector3 scale)
		{
			transform.localScale = scale;
		}

		public void SetMapPingColor(Color color, Color outlineColor)
		{
			pingRenderer.material.color = color;
			outlineRenderer.material.color = outlineColor;
		}

		public void SetMapPingLabel(string label)
		{
			pingLabel.text = label;
		}
	}
}
