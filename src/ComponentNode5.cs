/// <summary>
/// Node grouping health, a float setting, an item holder and audio data.
/// </summary>
internal sealed class ComponentNode5 : Svelto.ECS.NodeWithID
{
	public HealthData2 healthData;

	public IFloatSetting floatSetting;

	public IItemHolder itemHolder;

	public PlayerAudioData audioData;
}
