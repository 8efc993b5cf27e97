/// <summary>
/// The texture that a texture request asks for: the path that names it and the kind of thumbnail
/// it is.
/// </summary>
internal sealed class TextureRequestData
{
	public string path;
	public Mothership.Garage.Thumbnail.ThumbnailType type;
}
