internal sealed partial class CreateClanPresenter
{
    /// <summary>
    /// The clan screen: sections' messages go down to it, and the screen's own go up through it.
    /// </summary>
    [Svelto.IoC.Inject]
    internal ClanScreenPresenter SectionDispatcher { private get; set; }

    [Svelto.IoC.Inject]
    internal ClanScreenPresenter SocialController { private get; set; }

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
