/// <summary>
/// The name of the sound event that a part plays.
/// </summary>
internal interface TransformData
{
	string audioEvent { get; set; }
}
