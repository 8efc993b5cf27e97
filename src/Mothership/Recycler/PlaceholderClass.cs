namespace Mothership.Recycler
{
	/// <summary>
	/// The message that the recycler's listeners get when the premium state changed: they rebuild
	/// the cube grid and the cart.
	/// </summary>
	internal sealed class PlaceholderClass
	{
	}
}
