using System;
using Robocraft.GUI;
using UnityEngine;

/// <summary>
/// Builds generic GUI components: a presenter and its view, wired to a data source, on a prefab
/// or an instance of it. Custom components are registered under a name.
/// </summary>
internal interface GuiComponentFactory
{
    PlayerViewEntry BuildComponent(GUIComponentType componentType, BrawlInfo data, GameObject prefab, bool instantiate);

    PlayerViewEntry BuildCustomComponent(string name, BrawlInfo data, GameObject prefab, bool instantiate);

    void RegisterCustomComponent(string name, Type viewType, Type presenterType);






}
