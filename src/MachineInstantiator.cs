using Simulation.Hardware.Weapons;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// Puts together the parts of a machine that are drawn batched: the machine's builders hand it
/// the machine's root and the batchable parts, and it gathers them under one child of the root,
/// each part's renderers painted with the primary colour of its palette entry. The child is
/// returned, and its renderers become the machine's meshes. The engine's mesh combining is not
/// here, so the parts keep their own renderers.
/// </summary>
internal static class MachineInstantiator
{
	public static GameObject CreateBatchedParts(ColorTable colorTable, Transform root, FasterList<TransformEntry> parts, TargetType targetType)
	{
		GameObject batched = new GameObject("BatchedParts");
		batched.transform.SetParent(root, false);
		for (int i = 0; i < parts.Count; i++)
		{
			TransformEntry part = parts[i];
			part.Target.SetParent(batched.transform, true);
			Color color = colorTable[part.Data.PaletteIndex].GetPrimaryColor();
			foreach (Renderer renderer in part.Target.GetComponentsInChildren<Renderer>(true))
			{
				renderer.material.color = color;
			}
		}
		return batched;
	}
}
