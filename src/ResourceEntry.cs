/*
 * Abstract base for entries that carry an identifier, a display name and the Unity time of
 * creation. Subclasses must supply IsValid and may override IsEnabled, ToKey and Describe, whose
 * defaults return true, the identifier and ToString().
 */
using UnityEngine;

internal abstract class ResourceEntry
{
	string _identifier;

	string _displayName;

	/// <summary>
	/// Time.time read once in the constructor, in seconds since the game started; fixed afterwards.
	/// </summary>
	public readonly float creationTime;

	public abstract bool IsValid();

	protected ResourceEntry(string displayName, string identifier)
	{
		// The identifier is set only here, while the display name can later change through
		// UpdateDisplayName.
		SetIdentifier(identifier);
		SetDisplayName(displayName);
		creationTime = Time.time;
	}

	public virtual bool IsEnabled()
	{
		return true;
	}

	public string GetIdentifier()
	{
		return _identifier;
	}

	void SetIdentifier(string identifier)
	{
		_identifier = identifier;
	}

	public virtual string ToKey()
	{
		return GetIdentifier();
	}

	public string GetDisplayName()
	{
		return _displayName;
	}

	void SetDisplayName(string displayName)
	{
		_displayName = displayName;
	}

	internal static string GetCurrentUsername()
	{
		return Authentication.User.Instance().Username;
	}

	internal void UpdateDisplayName(string displayName)
	{
		SetDisplayName(displayName);
	}

	public virtual string Describe(bool detailed)
	{
		return ToString();
	}

	/// <summary>
	/// Immutable after construction; the constructor is the only place its four values are set.
	/// </summary>
	internal struct ViewState
	{
		public readonly string Label;

		public readonly bool IsLocked;

		public readonly bool IsHighlighted;

		public readonly bool IsSelected;

		public ViewState(string label, bool isLocked, bool isHighlighted, bool isSelected)
		{
			this.Label = label;
			this.IsLocked = isLocked;
			this.IsHighlighted = isHighlighted;
			this.IsSelected = isSelected;
		}
	}
}
