/// <summary>
/// Where a build is visible: mothership, everywhere, tutorial, or nowhere.
/// </summary>
public enum BuildVisibility
{
	Mothership = 0,
	All = 1,
	Tutorial = 2,
	None = 3,
}
