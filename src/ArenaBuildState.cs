internal sealed class ArenaBuildState : ArenaBuildStateBase
{
	/// <summary>
	/// Builds the arena using the name returned by the lookup.
	/// </summary>
	protected override void OnBuild()
	{
		Builder.Build(StringLookup.Lookup(1458825182));
	}
}
