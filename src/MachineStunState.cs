using Svelto.ECS;

/// <summary>
/// Stun state of a machine.
/// </summary>
sealed class MachineStunState : MachineStunStateBase
{
	/// <summary>
	/// The cooldown is only stored here, and nothing in this class changes it over time.
	/// </summary>
	float _cooldown;
	DispatchOnChange<bool> _stunDispatcher;

	public MachineStunState( int senderId )
	{
		// The sender id goes with each change the dispatcher reports, so listeners know which
		// machine changed.
		_stunDispatcher = new DispatchOnChange<bool>( senderId );
	}

	/// <summary>
	/// Gets the stun dispatcher
	/// </summary>
	public DispatchOnChange<bool> StunDispatcher() { return _stunDispatcher; }

	/// <summary>
	/// Gets the cooldown
	/// </summary>
	public float Cooldown() { return _cooldown; }

	/// <summary>
	/// Sets the cooldown
	/// </summary>
	public void SetCooldown( float value ) { _cooldown = value; }
}
