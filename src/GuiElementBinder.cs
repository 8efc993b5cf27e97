/*
 * Names, as a Type, the factory type for a GUI element.
 */
using System;

interface GuiElementBinder
{
    Type guiElementFactoryType { get; }
}
