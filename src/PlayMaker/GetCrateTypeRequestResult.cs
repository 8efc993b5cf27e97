/*
 * Return payload holding a crate category. The parameterless constructor and
 * SetDefaultReturnResults both set it to Undefined, so an unfilled result reads as Undefined.
 */
using LootingActions;

namespace PlayMaker
{
	/// <summary>
	/// Return for a <see cref="GetCrateTypeRequest"/>.
	/// </summary>
	public class GetCrateTypeRequestResult : IPlaymakerRequestReturnResults
	{
		public Loot.CrateCategory Category;
		
		public GetCrateTypeRequestResult ()
		{
			Category = Loot.CrateCategory.Undefined;
		}

		public GetCrateTypeRequestResult (Loot.CrateCategory type)
		{
			Category = type;
		}

		public void SetDefaultReturnResults ()
		{
			Category = Loot.CrateCategory.Undefined;
		}
	}
}
