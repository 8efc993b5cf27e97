/*
 * Shows one title/value row in either a normal or an indented layout. Each setter writes both
 * label pairs, so switching layout never shows stale text.
 */
using UnityEngine;

public class HUDAdvanceSlot : MonoBehaviour
{
	public GameObject normal;

	public UILabel normalTitle;

	public UILabel normalValue;

	public GameObject indented;

	public UILabel indentedTitle;

	public UILabel indentedValue;

	/// <summary>
	/// Exactly one of the two layouts is active after this call.
	/// </summary>
	public void SetIsIndented(bool indent)
	{
		this.normal.SetActive(!indent);
		this.indented.SetActive(indent);
	}

	public void SetTitle(string t)
	{
		this.normalTitle.text = (this.indentedTitle.text = t);
	}

	public void SetValue(string v)
	{
		this.normalValue.text = (this.indentedValue.text = v);
	}
}
