/*
 * Sets up a cube stats command to track the DestroyedCubesInProtection stat id.
 */
using Simulation;
using System.CodeDom.Compiler;

internal sealed class DestroyedCubesStatRule : CubeStatsCommand
{
	protected override void Configure()
	{
		this.SetStatId(InGameStatId.DestroyedCubesInProtection);
	}
}
