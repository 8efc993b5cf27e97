/// <summary>
/// Holds one visibility optimization settings object in a public, mutable field.
/// </summary>
internal sealed class VisibilitySettingsHolder
{
	public OptimizationsOnVisibilitySettings visibilitySettings;
}
