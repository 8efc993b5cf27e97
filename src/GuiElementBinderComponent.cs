using System;
using UnityEngine;

/// <summary>
/// Marks an element of a screen's GUI with the factory that builds and wires it: the social and
/// clan screens make one of that type and hand it the element's object.
/// </summary>
internal sealed class GuiElementBinderComponent : MonoBehaviour, GuiElementBinder
{
    public string factoryTypeName;

    public Type guiElementFactoryType
    {
        get { return Type.GetType(factoryTypeName); }
    }
}
