namespace Taunts
{
	/// <summary>
	/// Helps place the masks of a robot's taunts.
	/// </summary>
	internal interface ITauntMaskHelper
	{
	}
}
