using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The cube of the paint tool that shows the colour about to be painted; the paint tool reacts
/// to colour keys only while it is shown. While it is shown, the paint applicator axis paints the
/// cube under the pointer in the chosen colour.
/// </summary>
internal sealed class DisplayCubePainter : MonoBehaviour, ComponentBase3, IInitialize
{
	[Inject]
	internal PaintToolPresenter PaintTool { private get; set; }

	[Inject]
	internal CubeColorUpdaterRegistry ColorModel { private get; set; }

	[Inject]
	internal CubeColorManager CubeColors { private get; set; }

	[Inject]
	internal IVoxelGrid Grid { private get; set; }

	public void OnDependenciesInjected()
	{
		PaintTool.SetCubePainter(this);
	}

	public void HandleEditingInput(AxisValueBuffer input)
	{
		if (input[EditingInputAxis.PAINT_APPLICATOR] > 0f && isActiveAndEnabled)
		{
			GridCellView cell = Grid.GetCellView(Grid.GetHoveredVoxel());
			if (cell != null)
			{
				CubeEntity cube = cell.GetTarget();
				cube.PaletteIndex = ColorModel.GetLevel();
				cube.ColorScheme = ColorModel.GetCube();
				CubeColors.UpdateCubeColor(cube, cube.ColorScheme);
			}
		}
	}
}
