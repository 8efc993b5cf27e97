/*
 * Builds GUI components by pairing a presenter type with a view type and wiring the two to a
 * target. Built-in kinds are mapped by GUIComponentType once dependencies are injected, and custom
 * kinds are mapped by name through RegisterCustomComponent. Both lookups resolve to a presenter
 * type, and the view type is then found from that presenter type. CreateComponent uses the
 * injected ComponentBuilder to make the view and presenter, then links them both ways.
 */
using System;
using Robocraft.GUI;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;
using System.Collections.Generic;

internal sealed class GuiComponentFactory2 : GuiComponentFactory, IInitialize
{
    [Inject]
    internal IMonoBehaviourFactory MonoBehaviourFactory
    {
        private get
        {
            return this.monoBehaviourFactory;
        }

        set
        {
            this.monoBehaviourFactory = value;
        }
    }

    [Inject]
    internal IGameObjectFactory GameObjectFactory
    {
        private get
        {
            return this.gameObjectFactory;
        }

        set
        {
            this.gameObjectFactory = value;
        }
    }

    [Inject]
    internal IContainer ServiceContainer
    {
        private get
        {
            return this.serviceContainer;
        }

        set
        {
            this.serviceContainer = value;
        }
    }

    [Inject]
    internal ComponentBuilder Builder
    {
        private get
        {
            return this.builder;
        }

        set
        {
            this.builder = value;
        }
    }

    private void RegisterDefaultComponents()
    {
        // Each call writes both maps, so a later call with the same presenter type replaces the
        // view type for every kind that uses it.
        this.MapComponent(GUIComponentType.List, typeof(GenericListComponentView), typeof(PagedListPresenter<string>));
        this.MapComponent(GUIComponentType.ExpandeableList, typeof(GenericExpandeableListComponentView), typeof(ExpandableListPresenter<string>));
        this.MapComponent(GUIComponentType.TextEntry, typeof(GenericTextEntryComponentView), typeof(TextEntryController));
        this.MapComponent(GUIComponentType.TextLabel, typeof(GenericTextLabelComponentView), typeof(TextLabelComponentController));
        this.MapComponent(GUIComponentType.Image, typeof(GenericImageComponentView), typeof(ImageComponentPresenter));
        this.MapComponent(GUIComponentType.Button, typeof(GenericButtonComponentView), typeof(GenericButtonAdapter));
        this.MapComponent(GUIComponentType.PopUpList, typeof(GenericPopUpListComponentView), typeof(ClanTypePopUpController));
        this.MapComponent(GUIComponentType.Slider, typeof(GenericSliderComponentView), typeof(SliderComponent));
        this.MapComponent(GUIComponentType.TickBox, typeof(GenericTickBoxComponentView), typeof(GenericTickBoxPresenter));
        this.MapComponent(GUIComponentType.ProgressBar, typeof(GenericProgressBarComponentView), typeof(ProgressBarComponent));
    }

    void IInitialize.OnDependenciesInjected()
    {
        // Built-ins become available only here, so a BuildComponent call before injection finishes
        // finds no entries.
        this.RegisterDefaultComponents();
    }

    private void MapComponent(GUIComponentType componentType, Type viewType, Type presenterType)
    {
        this.presenterToView[presenterType] = viewType;
        this.typeToPresenter[componentType] = presenterType;
    }

    /// <summary>
    /// Custom names live in their own map, so a name never collides with a GUIComponentType.
    /// Registering the same name or presenter type again overwrites the earlier entry.
    /// </summary>
    public void RegisterCustomComponent(string name, Type viewType, Type presenterType)
    {
        this.presenterToView[presenterType] = viewType;
        this.nameToPresenter[name] = presenterType;
    }

    public PlayerViewEntry BuildComponent(GUIComponentType componentType, BrawlInfo data, GameObject prefab, bool instantiate)
    {
        // The dictionary indexers throw KeyNotFoundException for a kind that was never mapped,
        // rather than returning null.
        Type presenterType = typeToPresenter[componentType];
        Type viewType = presenterToView[presenterType];
        return CreateComponent(presenterType, viewType, data, prefab, instantiate);
    }

    public PlayerViewEntry BuildCustomComponent(string name, BrawlInfo data, GameObject prefab, bool instantiate)
    {
        Type presenterType = nameToPresenter[name];
        Type viewType = presenterToView[presenterType];
        return CreateComponent(presenterType, viewType, data, prefab, instantiate);
    }

    private PlayerViewEntry CreateComponent(Type presenterType, Type viewType, BrawlInfo data, GameObject prefab, bool instantiate)
    {
        // With instantiate false, the prefab object itself is used as the instance, so the
        // component is wired onto it directly.
        GameObject instance = (!instantiate) ? prefab : UnityEngine.Object.Instantiate<GameObject>(prefab);
        ComponentView view = this.Builder.BuildView(viewType, instance);
        ComponentBase2 component = this.Builder.BuildPresenter(presenterType);
        // The view wired below is whichever component of viewType sits on the instance; the
        // as-cast yields null if that component is not a ComponentView.
        view = ((instance.GetComponent(viewType) as ComponentView));
        view.SetComponent(component);
        component.SetView(view);
        component.SetTarget(data);
        return new PlayerViewEntry(instance, component, view);
    }

    /// <summary>
    /// Map lookup keys to presenter types. presenterToView then supplies the view type, so kind
    /// lookups and name lookups share the same view choice.
    /// </summary>
    private Dictionary<GUIComponentType, Type> typeToPresenter = new Dictionary<GUIComponentType, Type>();

    private Dictionary<string, Type> nameToPresenter = new Dictionary<string, Type>();

    private Dictionary<Type, Type> presenterToView = new Dictionary<Type, Type>();

    private IMonoBehaviourFactory monoBehaviourFactory;

    private IGameObjectFactory gameObjectFactory;

    private IContainer serviceContainer;

    private ComponentBuilder builder;
}
