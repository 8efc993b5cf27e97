/// <summary>
/// Holds no state or behaviour and has only a public parameterless constructor.
/// </summary>
internal sealed class EmptyMarker3 {
    public EmptyMarker3() {
    }
}
