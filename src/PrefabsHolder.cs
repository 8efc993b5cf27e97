/*
 * Registers every prefab with the injected game object factory as soon as dependencies are
 * injected. Each prefab is keyed by its own name and parented under this holder's parent. If
 * createAtStartup is set, it then builds one instance of each prefab and can deactivate it. The
 * same array also serves ping prefabs, indexed by ping type.
 */
using UnityEngine;
using Svelto.IoC;
using Svelto.ES.Legacy;
using Svelto.Factories;

internal class PrefabsHolder : MonoBehaviour, IInitialize, IPingFactory, IComponent
{
	public GameObject[] prefabs;
    public bool createAtStartup;
    public bool hideOnStartup;

	[Inject] internal IGameObjectFactory factory { private get; set; }

	void IInitialize.OnDependenciesInjected ()
	{
		for (int i = 0; i < this.prefabs.Length; i++)
		{
            this.factory.RegisterPrefab(this.prefabs[i], this.prefabs[i].name, this.transform.parent.gameObject);
		}

        if (createAtStartup)
        {
            for (int i = 0; i < this.prefabs.Length; i++)
            {
                // Build looks the prefab up by name, which depends on the registration loop above
                // having already run.
                GameObject newPrefab = this.factory.Build(this.prefabs[i].name);
                transform.localPosition = Vector3.zero;
                transform.localScale = Vector3.one;
                if (hideOnStartup)
                {
                    newPrefab.SetActive(false);
                }
            }
        }
	}

	public GameObject GetPingPrefabOfType (Simulation.PingType pt)
	{
		// The PingType value is used directly as the array index, so the prefab order must match
		// the enum values. A value past the array's end throws.
		return this.prefabs[(int)pt];
	}

	public GameObject GetPingParent ()
	{
		return this.transform.parent.gameObject;
	}
}
