/// <summary>
/// Text keys resolved once when the class is first used; the fields are static and not readonly, so
/// they can be reassigned.
/// </summary>
internal sealed class StringKeys
{
	public StringKeys() {}

	public static string TextKey1 = StringLookup.Lookup(1458764325);
	public static string TextKey2 = StringLookup.Lookup(1458764288);
	public static string TextKey3 = StringLookup.Lookup(1458764395);
	public static string TextKey4 = StringLookup.Lookup(1458764373);
	public static string TextKey5 = StringLookup.Lookup(1458764358);
	public static string TextKey6 = StringLookup.Lookup(1458765228);
	public static string TextKey7 = StringLookup.Lookup(1458765203);
}
