/// <summary>
/// Object pool of DamageIndicatorArrow instances that uses only the base pool behaviour.
/// </summary>
internal sealed class DamageIndicatorArrowPool : ObjectPool<DamageIndicatorArrow>
{
	public DamageIndicatorArrowPool()
		: base()
	{
	}
}
