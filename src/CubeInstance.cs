using UnityEngine;

/// <summary>
/// The component on a cube's prefab and on each cube built from it: the objects that show the cube
/// in the editor and in a battle, and the mass shown in the cube's hint.
/// </summary>
internal sealed class CubeInstance : MonoBehaviour
{
	public GameObject editorCube;
	public GameObject simulationCube;
	public float DisplayedMass;

	/// <summary>
	/// Takes the settings of the prefab's instance that this cube was built from.
	/// </summary>
	public void Init(CubeInstance source)
	{
		editorCube = source.editorCube;
		simulationCube = source.simulationCube;
		DisplayedMass = source.DisplayedMass;
	}

	/// <summary>
	/// The cube's battle look follows whether the cube's own object is shown.
	/// </summary>
	public void Refresh()
	{
		if (simulationCube != null)
		{
			simulationCube.SetActive(gameObject.activeSelf);
		}
	}
}
