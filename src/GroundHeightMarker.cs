/*
 * Registers this marker with the injected provider once Start runs, after injection has set it.
 */
using Svelto.IoC;
using UnityEngine;

internal sealed class GroundHeightMarker : MonoBehaviour
{
	[Inject]
	public DataProvider groundHeight { private get; set; }

	private void Start()
	{
		this.groundHeight.RegisterGroundHeightMarker(this);
	}
}
