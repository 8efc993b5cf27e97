/// <summary>
/// Six values read from the item catalog for one item size, kept in the order they are given:
/// four floats (left, top, right, bottom), a count (columns) and a float (spacing). The movement
/// engines and screens read them as the item's speeds, boost, required count and its modifier,
/// and carry mass.
/// </summary>
internal sealed class LayoutMetrics
{
	private readonly float left;

	private readonly float top;

	private readonly float right;

	private readonly float bottom;

	private readonly int columns;

	private readonly float spacing;

	public LayoutMetrics(float left, float top, float right, float bottom, int columns, float spacing)
	{
		this.left = left;
		this.top = top;
		this.right = right;
		this.bottom = bottom;
		this.columns = columns;
		this.spacing = spacing;
	}

	public float GetLeft()
	{
		return left;
	}

	public float GetTop()
	{
		return top;
	}

	public float GetRight()
	{
		return right;
	}

	public float GetBottom()
	{
		return bottom;
	}

	public int GetColumns()
	{
		return columns;
	}

	public float GetSpacing()
	{
		return spacing;
	}
}
