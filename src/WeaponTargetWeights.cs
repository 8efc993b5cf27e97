using System.Collections.Generic;
using Simulation.Hardware.Weapons;

/// <summary>
/// Weights used for each target type.
/// </summary>
static class WeaponTargetWeights
{
	/// <summary>
	/// Weight of each target type.
	/// </summary>
	public static Dictionary<TargetType, TargetWeight> TargetWeights = new Dictionary<TargetType, TargetWeight>(new TargetTypeComparer())
	{
		{ TargetType.Player, new TargetWeight( 2f/10f ) },
		{ TargetType.TeamBase, new TargetWeight( 1f/10f ) },
		{ TargetType.EqualizerCrystal, new TargetWeight( 2f/10f ) },
	};

	/// <summary>
	/// Struct holding a weight together with its half and its inverse.
	/// </summary>
	internal struct TargetWeight
	{
		/// <summary>
		/// The weight.
		/// </summary>
		public float Weight;

		/// <summary>
		/// Half of the weight.
		/// </summary>
		public float HalfWeight;

		/// <summary>
		/// Inverse of the weight.
		/// </summary>
		public float InverseWeight;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="weight">Weight for this target type.</param>
		public TargetWeight( float weight )
		{
			Weight = weight;
			HalfWeight = Weight * 0.5f;
			// A weight of zero makes this infinity, so every entry needs a non-zero weight. For
			// example, 2/10 gives Weight 0.2, HalfWeight 0.1 and InverseWeight 5.
			InverseWeight = 1f / Weight;
		}
	}
}
