/*
 * Resolves named physics layers to layer indices once, on first use of the class, and precomputes
 * bitmasks in Unity's layer-mask form with one bit per layer. Every member is static, and the
 * instance constructor does nothing. The layer names come from StringLookup, and each mask is
 * built only from indices declared above it.
 */
using UnityEngine;

/// <summary>
/// The fields are static initialisers, which run in textual order, so every index is resolved
/// before the masks that use it. LayerMask.NameToLayer returns -1 for an unknown name. C# masks the
/// shift count to five bits, so 1 &lt;&lt; -1 sets bit 31 and the mask goes negative.
/// </summary>
internal sealed class PhysicsLayers
{
	public PhysicsLayers()
	{
	}
	/// <summary>
	/// Each index is the layer's number from 0 to 31, or -1 when no layer has that name.
	/// </summary>
	public static int LayerIndex01 = LayerMask.NameToLayer(StringLookup.Lookup(1458755937));
	public static int LayerIndex02 = LayerMask.NameToLayer(StringLookup.Lookup(1458755926));
	public static int LayerIndex03 = LayerMask.NameToLayer(StringLookup.Lookup(1458755763));
	public static int LayerIndex04 = LayerMask.NameToLayer(StringLookup.Lookup(1458755736));
	public static int LayerIndex05 = LayerMask.NameToLayer(StringLookup.Lookup(1458755717));
	public static int LayerIndex06 = LayerMask.NameToLayer(StringLookup.Lookup(1458755828));
	public static int LayerIndex07 = LayerMask.NameToLayer(StringLookup.Lookup(1458755814));
	public static int LayerIndex08 = LayerMask.NameToLayer(StringLookup.Lookup(1458755796));
	public static int LayerIndex09 = LayerMask.NameToLayer(StringLookup.Lookup(1458755640));
	public static int LayerIndex10 = LayerMask.NameToLayer(StringLookup.Lookup(1458755631));
	public static int LayerIndex11 = LayerMask.NameToLayer(StringLookup.Lookup(1458755603));
	public static int LayerIndex12 = LayerMask.NameToLayer(StringLookup.Lookup(1458755587));
	public static int LayerIndex13 = LayerMask.NameToLayer(StringLookup.Lookup(1458755701));
	public static int LayerIndex14 = LayerMask.NameToLayer(StringLookup.Lookup(1458755681));
	public static int LayerIndex15 = LayerMask.NameToLayer(StringLookup.Lookup(1458755677));
	public static int LayerIndex16 = LayerMask.NameToLayer(StringLookup.Lookup(1458755659));
	public static int LayerIndex17 = LayerMask.NameToLayer(StringLookup.Lookup(1458756540));
	public static int LayerIndex18 = LayerMask.NameToLayer(StringLookup.Lookup(1458756514));
	public static int LayerIndex19 = LayerMask.NameToLayer(StringLookup.Lookup(1458756492));
	public static int LayerIndex20 = LayerMask.NameToLayer(StringLookup.Lookup(1458756595));
	public static int LayerIndex21 = LayerMask.NameToLayer(StringLookup.Lookup(1458756569));
	public static int LayerIndex22 = LayerMask.NameToLayer(StringLookup.Lookup(1458755631));
	public static int LayerIndex23 = LayerMask.NameToLayer(StringLookup.Lookup(1458756564));
	/// <summary>
	/// Each mask ORs one bit per layer index. For example, layers 8, 9 and 10 give 256 | 512 | 1024
	/// = 1792.
	/// </summary>
	public static int PrimaryMask = 1 << LayerIndex12 | 1 << LayerIndex09 | 1 << LayerIndex23;
	/// <summary>
	/// Same bits as ProjectileMask's first two layers plus LayerIndex02.
	/// </summary>
	public static int SecondaryMask = 1 << LayerIndex06 | 1 << LayerIndex04 | 1 << LayerIndex02;
	public static int WalkMask = 1 << LayerIndex15 | 1 << LayerIndex13 | 1 << LayerIndex16;
	/// <summary>
	/// GroundMask is WalkMask with LayerIndex21 and LayerIndex22 added.
	/// </summary>
	public static int GroundMask = 1 << LayerIndex15 | 1 << LayerIndex13 | 1 << LayerIndex16 | 1 << LayerIndex21 | 1 << LayerIndex22;
	/// <summary>
	/// HoverMask is WalkMask without LayerIndex16.
	/// </summary>
	public static int HoverMask = 1 << LayerIndex13 | 1 << LayerIndex15;
	/// <summary>
	/// ProjectileMask and BeamMask share LayerIndex13, 15, 20 and 22. ProjectileMask adds
	/// LayerIndex06 and 04, while BeamMask adds LayerIndex02.
	/// </summary>
	public static int ProjectileMask = 1 << LayerIndex06 | 1 << LayerIndex04 | 1 << LayerIndex13 | 1 << LayerIndex15 | 1 << LayerIndex20 | 1 << LayerIndex22;
	public static int BeamMask = 1 << LayerIndex02 | 1 << LayerIndex13 | 1 << LayerIndex15 | 1 << LayerIndex20 | 1 << LayerIndex22;
	/// <summary>
	/// Single-layer masks, for tests against one layer only.
	/// </summary>
	public static int LayerTwoMask = 1 << LayerIndex02;
	public static int LayerSixMask = 1 << LayerIndex06;
	/// <summary>
	/// LayerPairMask is SecondaryMask without LayerIndex02.
	/// </summary>
	public static int LayerPairMask = 1 << LayerIndex04 | 1 << LayerIndex06;
	/// <summary>
	/// ObstacleMask is ProjectileMask plus LayerIndex16.
	/// </summary>
	public static int ObstacleMask = 1 << LayerIndex06 | 1 << LayerIndex04 | 1 << LayerIndex13 | 1 << LayerIndex15 | 1 << LayerIndex16 | 1 << LayerIndex20 | 1 << LayerIndex22;
	/// <summary>
	/// ExtendedObstacleMask is ObstacleMask plus LayerIndex02.
	/// </summary>
	public static int ExtendedObstacleMask = 1 << LayerIndex06 | 1 << LayerIndex04 | 1 << LayerIndex13 | 1 << LayerIndex15 | 1 << LayerIndex16 | 1 << LayerIndex20 | 1 << LayerIndex02 | 1 << LayerIndex22;
	/// <summary>
	/// Holds the same bits as ExtendedObstacleMask in another order. OR does not depend on order,
	/// so the two values are equal.
	/// </summary>
	public static int FullObstacleMask = 1 << LayerIndex06 | 1 << LayerIndex04 | 1 << LayerIndex02 | 1 << LayerIndex13 | 1 << LayerIndex15 | 1 << LayerIndex16 | 1 << LayerIndex20 | 1 << LayerIndex22;
	public static int DamageMask = 1 << LayerIndex06 | 1 << LayerIndex05 | 1 << LayerIndex18 | 1 << LayerIndex03 | 1 << LayerIndex01 | 1 << LayerIndex17 | 1 << LayerIndex06 | 1 << LayerIndex20 | 1 << LayerIndex21 | 1 << LayerIndex22;
	public static int AimMask = 1 << LayerIndex06 | 1 << LayerIndex04 | 1 << LayerIndex03 | 1 << LayerIndex13 | 1 << LayerIndex15;
	/// <summary>
	/// CoverMask has the same bits as WalkMask.
	/// </summary>
	public static int CoverMask = 1 << LayerIndex15 | 1 << LayerIndex13 | 1 << LayerIndex16;
}
