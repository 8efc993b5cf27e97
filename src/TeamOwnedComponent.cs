/// <summary>
/// A team component that stores an owning TeamId behind a plain get and set property.
/// </summary>
internal sealed class TeamOwnedComponent : TeamComponent
{
	private TeamId owner;

	public TeamId ownerTeam
	{
		get
		{
			return owner;
		}
		set
		{
			owner = value;
		}
	}
}
