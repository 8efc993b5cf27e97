/// <summary>
/// Component of a unit that can be targeted, as its equipment node holds it; no engine reads a member of it.
/// </summary>
internal interface TargetingComponent
{
}
