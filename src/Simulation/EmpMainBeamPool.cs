namespace Simulation
{
	/// <summary>
	/// The pool of EMP beam effects, keyed by prefab name; a beam given back is hidden until it is
	/// used again.
	/// </summary>
	internal sealed class EmpMainBeamPool : ObjectPool<EmpMainBeamBehaviour>
	{
		public override void Recycle(EmpMainBeamBehaviour beam, string key)
		{
			base.Recycle(beam, key);
			beam.gameObject.SetActive(false);
		}
	}
}
