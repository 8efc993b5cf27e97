/*
 * Builds GUI pieces through an explicit implementation of ComponentBuilder. Presenters are created
 * from a Type with Activator and injected by the container, and views are fetched or added on a
 * GameObject and then injected. List entries are drawn from GameObjectPool by prefab name, then
 * set up and activated. The injected and uninjected list-entry methods differ only in the creator
 * handed to the pool: one injects IGenericListEntryView components through the container, the
 * other builds the object without recycling.
 */
using System;
using Robocraft.GUI;
using Svelto.IoC;
using UnityEngine;

internal sealed class GenericListEntryFactory : ComponentBuilder
{
	[InjectAttribute]
	internal IContainer Container
	{
		private get
		{
			return this.container;
		}
		set
		{
			this.container = value;
		}
	}

	[InjectAttribute]
	internal GameObjectPool GameObjectPool
	{
		private get
		{
			return this.gameObjectPool;
		}
		set
		{
			this.gameObjectPool = value;
		}
	}

	ComponentBase2 ComponentBuilder.BuildPresenter(Type key)
	{
		// The key type needs a public parameterless constructor; if it is not a ComponentBase2,
		// the as cast gives null and Inject receives null.
		ComponentBase2 element = Activator.CreateInstance(key) as ComponentBase2;
		this.Container.Inject<ComponentBase2>(element);
		return element;
	}

	ComponentView ComponentBuilder.BuildView(Type key, GameObject go)
	{
		// Adding only when absent means a repeated call reuses the existing view instead of
		// attaching a second one.
		if (go.GetComponent(key) == null)
		{
			go.AddComponent(key);
		}
		ComponentView component = go.GetComponent(key) as ComponentView;
		this.Container.Inject<ComponentView>(component);
		return component;
	}

	GameObject ComponentBuilder.BuildInjectedListEntry(string prefabName, GameObject template)
	{
		GameObject gameObject = this.GameObjectPool.Use(prefabName, () => this.GameObjectPool.AddGameObjectWithInjectionInto<IGenericListEntryView>(template, this.Container, true, true));
		// The entry must have a component implementing IGenericListEntryView that is also a
		// ComponentView, or the Setup call fails on null; Setup runs each time an entry is handed
		// out.
		IGenericListEntryView genericListEntryView = gameObject.GetComponent(typeof(IGenericListEntryView)) as IGenericListEntryView;
		(genericListEntryView as ComponentView).Setup();
		gameObject.SetActive(true);
		return gameObject;
	}

	GameObject ComponentBuilder.BuildUninjectedListEntry(string prefabName, GameObject template)
	{
		GameObject gameObject = this.GameObjectPool.Use(prefabName, () => this.GameObjectPool.AddGameObjectWithoutRecycle(template, true, true));
		IGenericListEntryView genericListEntryView = gameObject.GetComponent(typeof(IGenericListEntryView)) as IGenericListEntryView;
		(genericListEntryView as ComponentView).Setup();
		gameObject.SetActive(true);
		return gameObject;
	}

	private IContainer container;

	private GameObjectPool gameObjectPool;
}
