using Svelto.ES.Legacy;

/// <summary>
/// Character input listener and Svelto component whose shortcut starts a team deathmatch from the
/// play screen.
/// </summary>
internal interface TwoAxisInput : ICharacterInputListener, IComponent
{
    void OnTeamDeathmatchStarted();
}
