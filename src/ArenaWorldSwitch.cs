/// <summary>
/// The world switch of the match against bots: the one-shot switch, bound in WeaponsModule under
/// the name of its mode.
/// </summary>
internal sealed class ArenaWorldSwitch : OneShotWorldSwitch
{
}
