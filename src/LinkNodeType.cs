/// <summary>
/// The kind of link a part makes; the face count engine keeps vertical links apart from the
/// others.
/// </summary>
internal enum LinkNodeType
{
    Other,
    Vertical
}
