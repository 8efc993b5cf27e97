/// <summary>
/// Component of a wheel node: the hinge rotation that the suspension works out and the wheel's
/// transforms ease toward.
/// </summary>
internal interface TargetData
{
	UnityEngine.Quaternion currentRotation { get; set; }
}
