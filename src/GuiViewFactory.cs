/*
 * Static helpers that instantiate GUI prefabs under a parent and wire the generic view components
 * on them to new presenters. CreateList and CreateExpander both start from InstantiateView. The
 * Bind methods work on an existing view and link view and presenter in both directions. Tooltip
 * and dialog presenters pass through the container's Inject so that their dependencies are filled.
 */
using System;
using Robocraft.GUI.Iteration2;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

internal static class GuiViewFactory
{
	/// <summary>
	/// elementToFold and the localization key are applied only when non-null. The key goes on a
	/// UILocalize added to the first UILabel that GetComponentInChildren finds; if there is no
	/// label, nothing is added.
	/// </summary>
	public static GameObject CreateExpander(GameObject prefab, Transform parent, GameObject elementToFold, string localizationKey)
	{
		GameObject gameObject = GuiViewFactory.InstantiateView(prefab, parent, null);
		GenericExpanderView component = gameObject.GetComponent<GenericExpanderView>();
		if (elementToFold != null)
		{
			component.elementToFold = elementToFold;
		}
		if (localizationKey != null)
		{
			UILabel componentInChildren = gameObject.GetComponentInChildren<UILabel>();
			if (componentInChildren != null)
			{
				UILocalize uilocalize = componentInChildren.gameObject.AddComponent<UILocalize>();
				uilocalize.value = localizationKey;
			}
		}
		return gameObject;
	}

	public static GameObject CreateList(GameObject prefab, Transform parent, BrawlInfo dataSource, IListSelectionHandler itemFactory)
	{
		GameObject result = GuiViewFactory.InstantiateView(prefab, parent, null);
		GuiViewFactory.BindListPresenter(result, dataSource, itemFactory);
		return result;
	}

	public static void BindListPresenter(GameObject view, BrawlInfo dataSource, IListSelectionHandler itemFactory)
	{
		GenericListView component = view.GetComponent<GenericListView>();
		ListItemsPresenter presenter = new ListItemsPresenter();
		presenter.SetListView(component);
		component.SetPresenter(presenter);
		presenter.SetDataSource(dataSource);
		presenter.SetItemFactory(itemFactory);
	}

	public static void BindTooltip(GameObject view, IContainer container)
	{
		GenericTooltipArea component = view.GetComponent<GenericTooltipArea>();
		TooltipPresenter presenter = container.Inject<TooltipPresenter>(new TooltipPresenter());
		presenter.SetTooltipArea(component);
		component.SetPresenter(presenter);
	}

	public static IDialogPresenter BindDialog(GameObject view, IContainer container)
	{
		GenericDialogView component = view.GetComponent<GenericDialogView>();
		DialogPresenter presenter = container.Inject<DialogPresenter>(new DialogPresenter());
		component.SetPresenter(presenter);
		presenter.SetView(component);
		return presenter;
	}

	/// <summary>
	/// A null prefab yields an empty GameObject. Local scale is reset to 1 after parenting, because
	/// assigning transform.parent keeps the world transform and can leave a different local scale.
	/// </summary>
	internal static GameObject InstantiateView(GameObject prefab, Transform parent, string name)
	{
		GameObject gameObject;
		if (prefab == null)
		{
			gameObject = new GameObject();
		}
		else
		{
			gameObject = UnityEngine.Object.Instantiate<GameObject>(prefab);
		}
		GameObject gameObject2 = gameObject;
		if (name != null)
		{
			gameObject2.name = name;
		}
		gameObject2.transform.parent = parent;
		gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
		return gameObject2;
	}
}
