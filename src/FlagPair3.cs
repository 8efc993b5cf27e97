/// <summary>
/// Holds two independent booleans, IsActive and IsSelected, set together by the constructor.
/// </summary>
internal struct FlagPair3
{
	public bool IsActive;
	public bool IsSelected;

	public FlagPair3(bool isActive, bool isSelected)
	{
		this.IsActive = isActive;
		this.IsSelected = isSelected;
	}
}
