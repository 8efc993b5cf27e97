/// <summary>
/// Component of a dropped gun's target that its view holds; no engine reads a member of it.
/// </summary>
internal interface TargetData
{
}
