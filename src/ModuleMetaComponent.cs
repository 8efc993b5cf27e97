/// <summary>
/// What all the modules of one kind share in a battle: the time they were last activated (0 for
/// never), from which their cooldown runs.
/// </summary>
internal sealed class ModuleMetaComponent : IScalarSetting
{
	private float lastActivationTime;

	public float GetScalar()
	{
		return lastActivationTime;
	}

	public void SetScalar(float value)
	{
		lastActivationTime = value;
	}
}
