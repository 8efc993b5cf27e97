using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// A scrolling list of text paragraphs shown in a label: it keeps the last paragraphHistory
/// paragraphs and shows visibleLines of them, from the oldest (scrollValue 0) to the newest
/// (scrollValue 1). The WithoutRebuild forms change the list without redrawing, for batches that
/// end with one Rebuild.
/// </summary>
internal sealed class BetterUITextList : MonoBehaviour
{
	public UILabel textLabel;
	public int paragraphHistory = 100;
	public int visibleLines = 10;

	private readonly List<string> paragraphs = new List<string>();
	private float scroll;

	public float scrollValue
	{
		get { return scroll; }
		set
		{
			scroll = Mathf.Clamp01(value);
			Rebuild();
		}
	}

	public void Add(string text)
	{
		AddWithoutRebuild(text);
		Rebuild();
	}

	public void AddWithoutRebuild(string text)
	{
		paragraphs.Add(text);
		while (paragraphs.Count > paragraphHistory)
			paragraphs.RemoveAt(0);
	}

	public void Clear()
	{
		ClearWithoutRebuild();
		Rebuild();
	}

	public void ClearWithoutRebuild()
	{
		paragraphs.Clear();
	}

	/// <summary>
	/// Lines are the unit of scrolling, so a line is one unit high.
	/// </summary>
	public float GetLineHeight()
	{
		return 1f;
	}

	/// <summary>
	/// How many lines lie beyond the visible ones; 0 when everything fits.
	/// </summary>
	public float GetScrollHeight()
	{
		return Mathf.Max(0, paragraphs.Count - visibleLines);
	}

	public void Rebuild()
	{
		if (textLabel == null)
			return;
		int first = Mathf.RoundToInt(scroll * GetScrollHeight());
		StringBuilder builder = new StringBuilder();
		for (int i = first; i < paragraphs.Count && i < first + visibleLines; i++)
		{
			if (builder.Length > 0)
				builder.Append('\n');
			builder.Append(paragraphs[i]);
		}
		textLabel.text = builder.ToString();
	}
}
