using Svelto.ECS;
using Svelto.IoC;
using UnityEngine;

namespace SpawnPoints
{
	/// <summary>
	/// A set of spawn points of a map, of one type: the points are its children. When the battle's
	/// context injects it, it hands its points to the spawn point provider, and its entity is the
	/// spawn point source that the respawn engine picks a free point from.
	/// </summary>
	internal sealed class SpawnPointsHolder : MonoBehaviour, ISpawnPointSource, IEntityDescriptorHolder, IInitialize
	{
		public SpawnPointsType type;

		[Inject]
		internal SpawnPointProvider SpawnPointProvider { private get; set; }

		public SpawningPoint[] GetSpawningPoints()
		{
			return GetComponentsInChildren<SpawningPoint>();
		}

		public SpawnPointsType GetSpawnPointsType()
		{
			return type;
		}

		EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] extraImplentors)
		{
			return new SingleNodeEntityDescriptor(new object[] { this });
		}

		/// <summary>
		/// A multiplayer battle's context binds no provider: its server hands out the spawn points.
		/// </summary>
		void IInitialize.OnDependenciesInjected()
		{
			if (SpawnPointProvider != null)
				SpawnPointProvider.SetSpawnPoints(type, GetSpawningPoints());
		}
	}
}
