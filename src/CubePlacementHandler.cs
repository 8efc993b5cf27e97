using Svelto.IoC;
using UnityEngine;

internal sealed class CubePlacementHandler : CubePlacementRule
{
	public CubePlacementHandler()
	{
	}

	[Inject]
	internal dfq Rules
	{
		private get
		{
			return this.rules;
		}
		set
		{
			this.rules = value;
		}
	}

	public override bool __nfb17eb62db7aa4add5d14e9c(Vector3 position, Quaternion rotation, CubeTypeID cubeType)
	{
		return base.__nfb17eb62db7aa4add5d14e9c(position, rotation, cubeType);
	}

	private dfq rules;
}
