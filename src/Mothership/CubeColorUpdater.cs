using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// Paints a cube of the robot in the garage: its renderers take the primary colour of the cube's
	/// colour scheme, or the alert colour while the cube is placed where it is not valid.
	/// </summary>
	internal sealed class CubeColorUpdater : MonoBehaviour
	{
		public Color invalidColor = new Color(0.506f, 0f, 0f, 0.435f);

		private ColorSchemeData _scheme;
		private bool _isValid = true;

		public bool isValid
		{
			get { return _isValid; }
			set
			{
				_isValid = value;
				Apply();
			}
		}

		public void SetColor(ColorSchemeData scheme)
		{
			_scheme = scheme;
			Apply();
		}

		private void Apply()
		{
			if (!_isValid)
			{
				Paint(invalidColor);
			}
			else if (_scheme != null)
			{
				Paint(_scheme.GetPrimaryColor());
			}
		}

		private void Paint(Color colour)
		{
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			for (int i = 0; i < renderers.Length; i++)
			{
				renderers[i].material.color = colour;
			}
		}
	}
}
