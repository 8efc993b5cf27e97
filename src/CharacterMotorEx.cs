using UnityEngine;

/// <summary>
/// The motor of the character that the player moves around the hub with: where it stands and
/// where it looks, as angles in degrees. Moving between worlds saves its pose and puts it back.
/// </summary>
sealed class CharacterMotorEx : MonoBehaviour
{
	public Vector3 LookEulerian;

	/// <summary>
	/// Puts the character back where it stood, looking the way it looked; the body turns only
	/// round the vertical axis.
	/// </summary>
	public void SetPreviousPositionOrientation(Vector3 position, Vector3 lookEulerian)
	{
		transform.position = position;
		LookEulerian = lookEulerian;
		transform.rotation = Quaternion.Euler(0f, lookEulerian.y, 0f);
	}
}
