using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The paint tool's palette: one swatch per colour of the palette, a marker on the selected one,
/// and the lock shown on premium colours for players without premium.
/// </summary>
internal sealed class PaintToolView : MonoBehaviour, IInitialize
{
	public UIWidget[] swatches = new UIWidget[0];
	public GameObject selectionMarker;
	public GameObject premiumLock;

	[Inject]
	internal PaintToolPresenter Presenter { private get; set; }

	public void OnDependenciesInjected()
	{
		Presenter.SetPaintToolView(this);
	}

	/// <summary>
	/// A swatch's button picks that swatch's colour.
	/// </summary>
	public void OnSwatchClicked()
	{
		Presenter.SelectColor((byte)System.Array.IndexOf(swatches, UIButton.current.GetComponent<UIWidget>()));
	}

	public void SetCurrentPalette(ColorTable palette)
	{
		for (int i = 0; i < swatches.Length; i++)
		{
			bool used = i < palette.GetCount();
			swatches[i].gameObject.SetActive(used);
			if (used)
			{
				swatches[i].color = palette[i].GetPrimaryColor();
			}
		}
	}

	public void SetCurrentColor(int index)
	{
		if (selectionMarker != null && index >= 0 && index < swatches.Length)
		{
			selectionMarker.transform.position = swatches[index].transform.position;
		}
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public bool IsActive()
	{
		return gameObject.activeSelf;
	}

	public void SetPremiumLocked(bool isPremium)
	{
		if (premiumLock != null)
		{
			premiumLock.SetActive(!isPremium);
		}
	}
}
