/// <summary>
/// What the localisation keys share: an image's key is its text's key with ImageLocalisationSuffix
/// after it.
/// </summary>
internal static class LocalisationCommon
{
	public const string ImageLocalisationSuffix = "_image";
}
