using Svelto.ECS;

/// <summary>
/// Entity node carrying the holder of the free-look camera.
/// </summary>
internal sealed class CameraNode : NodeWithID
{
	public CameraController2 freeLookCamHolder;
}
