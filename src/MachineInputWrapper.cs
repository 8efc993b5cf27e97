using UnityEngine;

/// <summary>
/// The input of the local player's machine: PlayerSpawner adds it to the spawned machine, and the
/// input engines hand it the character input of each frame, which it keeps in the fields that the
/// machine's engines read.
/// </summary>
internal sealed class MachineInputWrapper : MonoBehaviour, MachineInputData, CharacterInputSource
{
	public float horizontalAxis { get; set; }

	public float forwardAxis { get; set; }

	public bool moveUpwards { get; set; }

	public bool moveDown { get; set; }

	public float mouseX { get; set; }

	public float mouseY { get; set; }

	public float fire1 { get; set; }

	public float fire2 { get; set; }

	public bool pulseAR { get; set; }

	public bool toggleLight { get; set; }

	public bool strafeLeft { get; set; }

	public bool strafeRight { get; set; }

	public bool taunt { get; set; }

	public void HandleCharacterInput(CharacterInputState input)
	{
		horizontalAxis = input[CharacterInputAxis.HORIZONTAL];
		forwardAxis = input[CharacterInputAxis.VERTICAL];
		moveUpwards = input[CharacterInputAxis.JUMP] != 0f;
		moveDown = input[CharacterInputAxis.CROUCH] != 0f;
		mouseX = input[CharacterInputAxis.MOUSE_X];
		mouseY = input[CharacterInputAxis.MOUSE_Y];
		fire1 = input[CharacterInputAxis.FIRE_1];
		fire2 = input[CharacterInputAxis.FIRE_2];
		pulseAR = input[CharacterInputAxis.PULSE_AR] != 0f;
		toggleLight = input[CharacterInputAxis.TOGGLE_LIGHT] != 0f;
		taunt = input[CharacterInputAxis.TAUNT] != 0f;
		strafeLeft = input[CharacterInputAxis.STRAFE_LEFT] != 0f;
		strafeRight = input[CharacterInputAxis.STRAFE_RIGHT] != 0f;
	}
}
