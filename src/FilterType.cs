/// <summary>
/// The filters of the robot shop, each with its own list of choices.
/// </summary>
internal enum FilterType
{
	Weapons,
	Movements,
	CPU,
	SortBy,
	SearchBy,
}
