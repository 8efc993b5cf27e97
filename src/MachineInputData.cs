/// <summary>
/// The input of one machine, whoever gives it: the local player, a remote player's messages or an
/// AI bot's behaviour tree. The engines that move the machine, fire its weapons and play its taunt
/// read it.
/// </summary>
public interface MachineInputData
{
	float horizontalAxis { get; set; }

	float forwardAxis { get; set; }

	bool moveUpwards { get; set; }

	bool moveDown { get; set; }

	float mouseX { get; set; }

	float mouseY { get; set; }

	float fire1 { get; set; }

	float fire2 { get; set; }

	bool pulseAR { get; set; }

	bool toggleLight { get; set; }

	bool strafeLeft { get; set; }

	bool strafeRight { get; set; }

	bool taunt { get; set; }
}
