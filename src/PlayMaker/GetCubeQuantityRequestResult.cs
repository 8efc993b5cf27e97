/*
 * Return payload holding a cube quantity, which is 0 by default and after reset.
 */
using LootingActions;

namespace PlayMaker
{
	public class GetCubeQuantityRequestResult : IPlaymakerRequestReturnResults
	{
		public int Quantity;
		
		public GetCubeQuantityRequestResult ()
		{
			Quantity = 0;
		}

		/// <summary>
		/// In an unchecked context, 4294967295 casts to -1.
		/// </summary>
		public GetCubeQuantityRequestResult (uint quantity)
		{
			Quantity = (int)quantity;
		}

		public void SetDefaultReturnResults ()
		{
			Quantity = 0;
		}
	}
}
