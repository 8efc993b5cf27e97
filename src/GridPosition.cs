/// <summary>
/// Three-axis integer grid coordinate; a value type, so it is copied on assignment.
/// </summary>
internal struct GridPosition
{
    public int X;
    public int Y;
    public int Z;

    public GridPosition(int x, int y, int z)
    {
        this.X = x;
        this.Y = y;
        this.Z = z;
    }
}
