internal sealed partial class CreateClanPresenter
{
    /// <summary>
    /// What is wrong with the clan name typed in, if anything; only a valid name lets the clan be
    /// created.
    /// </summary>
    internal enum ClanNameStatus
    {
        Valid,
        EmptyName,
        TooShort,
        TooLong,
        InvalidCharacters,
        ContainsProfanity
    }

    internal enum ClanDescriptionStatus
    {
        Normal,
        ContainsProfanity
    }
}
