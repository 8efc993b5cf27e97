/*
 * Once dependencies are injected, passes the inspector-set maxCeilingHeight to the injected
 * SwayController's SetRange.
 */
using UnityEngine;
using Svelto.IoC;

class CeilingHeightData : MonoBehaviour, IInitialize
{
    [Inject] internal SwayController ceilingHeightManager { private get; set; }
	
	public      float maxCeilingHeight = 1000;
	
	void IInitialize.OnDependenciesInjected()
	{
		ceilingHeightManager.SetRange(maxCeilingHeight);
	}
}
