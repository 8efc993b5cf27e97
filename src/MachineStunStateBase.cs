using Svelto.ECS;

/// <summary>
/// The stun state of a machine: a dispatcher that tells when the machine is stunned or recovers,
/// and the stun's cooldown.
/// </summary>
internal interface MachineStunStateBase
{
	DispatchOnChange<bool> StunDispatcher();

	float Cooldown();

	void SetCooldown(float value);
}
