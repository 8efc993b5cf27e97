using Simulation.Hardware.Weapons;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Creates ticked physics bodies.
/// </summary>
sealed class ProjectileSpawner
{
	/// <summary>
	/// Sets the ticker
	/// </summary>
	[Inject]
	public Svelto.Ticker.Legacy.ITicker Ticker
	{
		private get;
		set;
	}

	#region public methods

	/// <summary>
	/// Creates a physics body ticker and registers it with the ticker
	/// </summary>
	public void Spawn( Rigidbody gunBody, IVoxelGrid voxelGrid, TargetType targetType, bool autoAimEnabled )
	{
		PhysicsBodyTicker physicsBodyTicker =
				new PhysicsBodyTicker( gunBody, voxelGrid, Ticker, autoAimEnabled, targetType );
		// The ticker only drives the body after it has been registered here.
		Ticker.Add( physicsBodyTicker );
	}

	#endregion
}
