using UnityEngine;

/// <summary>
/// How much a wheel slips along its forward and sideways directions, and the sideways direction
/// itself, as its wheel collider last reported.
/// </summary>
internal interface WheelSlipData
{
	float forwardSlip { get; set; }
	float sidewaysSlip { get; set; }
	Vector3 sidewaysDir { get; set; }
}
