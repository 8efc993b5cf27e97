/// <summary>
/// Exposes a read-only Byte3 grid position.
/// </summary>
internal interface IGridCell
{
    Byte3 gridPosition { get; }
}
