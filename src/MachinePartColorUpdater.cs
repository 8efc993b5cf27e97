using UnityEngine;

/// <summary>
/// The paint of a machine part that is not drawn batched: the machine's builders add it to the
/// part with the part's colour scheme, and the weapon damage effects set the part's health, from 0
/// to 1, as it is hit. The part's renderers show the scheme's primary colour, darkened by the
/// damage taken.
/// </summary>
internal sealed class MachinePartColorUpdater : MonoBehaviour
{
	private Color _color = Color.white;
	private float _health = 1f;

	public void Initialize(ColorSchemeData scheme)
	{
		_color = scheme.GetPrimaryColor();
		Paint();
	}

	public void SetHealth(float health)
	{
		_health = Mathf.Clamp01(health);
		Paint();
	}

	private void Paint()
	{
		Color shown = Color.Lerp(Color.black, _color, _health);
		shown.a = _color.a;
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
		{
			renderer.material.color = shown;
		}
	}
}
