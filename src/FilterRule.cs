/// <summary>
/// A substitution of the text filter: a character that may stand in a word for another one, as a
/// digit for a letter.
/// </summary>
internal sealed class FilterRule
{
	public readonly char ahfb;

	public readonly char ahfc;

	public FilterRule(char character, char substitute)
	{
		ahfb = character;
		ahfc = substitute;
	}
}
