using UnityEngine;

/// <summary>
/// Locks and hides the cursor while the cursor mode asks for it, and frees and shows it otherwise.
/// </summary>
internal sealed class CursorModeManager : MonoBehaviour
{
	public bool lockCursor;

	void Update()
	{
		Cursor.lockState = lockCursor ? CursorLockMode.Locked : CursorLockMode.None;
		Cursor.visible = !lockCursor;
	}
}
