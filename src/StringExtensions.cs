/// <summary>
/// Extension returning true for a null string, an empty string, or a string made only of characters
/// that char.IsWhiteSpace matches.
/// </summary>
internal static class StringExtensions
{
    public static bool IsBlank(this string value)
    {
        if (value == null) return true;

        for (var index = 0; index < value.Length; index++)
            if (!char.IsWhiteSpace(value[index]))
                return false;

        return true;
    }
}
