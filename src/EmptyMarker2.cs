/// <summary>
/// A class with only an empty public constructor and no state.
/// </summary>
class EmptyMarker2
{
    public EmptyMarker2()
    {
    }
}
