namespace Taunts
{
	/// <summary>
	/// The container's ITauntMaskHelper: the interface asks for no member yet.
	/// </summary>
	internal sealed class TauntMaskHelper : ITauntMaskHelper
	{
	}
}
