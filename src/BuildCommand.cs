/// <summary>
/// Overrides the loader's screen-building step to create one game object from a looked-up name.
/// </summary>
internal sealed class BuildCommand : MultiplayerLobbyLoader
{
	public override void BuildLoadingScreen()
	{
		GameObjectFactory.Build(StringLookup.Lookup(1458820282));
	}
}
