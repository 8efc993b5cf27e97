using System;
using Robocraft.GUI;
using UnityEngine;

/// <summary>
/// Builds generic GUI components: a presenter and its view, wired to a data source, on a prefab
/// or an instance of it. Custom components are registered under a name. Callers reach the same
/// operations under several names.
/// </summary>
internal interface GuiComponentFactory
{
    PlayerViewEntry BuildComponent(GUIComponentType componentType, BrawlInfo data, GameObject prefab, bool instantiate);

    PlayerViewEntry BuildCustomComponent(string name, BrawlInfo data, GameObject prefab, bool instantiate);

    void RegisterCustomComponent(string name, Type viewType, Type presenterType);

    PlayerViewEntry __n165aa7fe7646c02ca18f9d0f(GUIComponentType componentType, BrawlInfo data, GameObject prefab, bool instantiate) { return BuildComponent(componentType, data, prefab, instantiate); }

    PlayerViewEntry CreateComponent(GUIComponentType componentType, BrawlInfo data, GameObject prefab, bool instantiate) { return BuildComponent(componentType, data, prefab, instantiate); }

    PlayerViewEntry CreateAndInjectEntityDescriptor(GUIComponentType componentType, BrawlInfo data, GameObject prefab, bool instantiate) { return BuildComponent(componentType, data, prefab, instantiate); }

    PlayerViewEntry __ncedecbb53f7c6d23dea436e1(string name, BrawlInfo data, GameObject prefab, bool instantiate) { return BuildCustomComponent(name, data, prefab, instantiate); }

    void RegisterView(string name, Type viewType, Type presenterType) { RegisterCustomComponent(name, viewType, presenterType); }

    void __n5029fa9f82ff56ed1e1eece2(string name, Type viewType, Type presenterType) { RegisterCustomComponent(name, viewType, presenterType); }
}
