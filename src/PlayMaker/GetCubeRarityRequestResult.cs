/*
 * Return payload holding a cube rarity. The parameterless constructor and SetDefaultReturnResults
 * both set it to Undefined, and the other constructor takes it as given.
 */
using LootingActions;

namespace PlayMaker
{
	/// <summary>
	/// Return for a <see cref="GetCubeRarityRequest"/>.
	/// </summary>
	public class GetCubeRarityRequestResult : IPlaymakerRequestReturnResults
	{
		public Loot.CubeRarity Rarity;
		
		public GetCubeRarityRequestResult ()
		{
			Rarity = Loot.CubeRarity.Undefined;
		}

		public GetCubeRarityRequestResult (Loot.CubeRarity rarity)
		{
			Rarity = rarity;
		}

		public void SetDefaultReturnResults ()
		{
			Rarity = Loot.CubeRarity.Undefined;
		}
	}
}
