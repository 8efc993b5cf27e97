/// <summary>
/// Wraps an int array in a readonly field; the reference is fixed, but the array contents stay
/// mutable.
/// </summary>
internal sealed class IntArrayHolder
{
	public readonly int[] indices;
	
	public IntArrayHolder(int[] indices)
	{
		this.indices = indices;
	}
}
