/// <summary>
/// Category of an entry in a generic list; entries carry it with their click messages.
/// </summary>
internal enum GenericListEntryCategory
{
}
