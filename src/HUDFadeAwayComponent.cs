/*
 * Exposes a panel's alpha and a fade speed set in the Inspector, for code that fades the panel out
 * over time.
 */
using Svelto.ES.Legacy;
using UnityEngine;

internal class HUDFadeAwayComponent : MonoBehaviour, TooltipAlphaComponent, IComponent
{
	[SerializeField]
	private float fadeAwaySpeed = 2f;

	private UIPanel _panel;

	private void Start()
	{
		this._panel = base.GetComponent<UIPanel>();
	}

	public float GetFadeAwaySpeed()
	{
		return this.fadeAwaySpeed;
	}

	public float GetCurrentAlpha()
	{
		// Reports fully opaque until Start has found the panel, or when the object has no UIPanel.
		if (this._panel != null)
		{
			return this._panel.alpha;
		}
		return 1f;
	}

	public void SetCurrentAlpha(float alpha)
	{
		this._panel.alpha = alpha;
	}
}
