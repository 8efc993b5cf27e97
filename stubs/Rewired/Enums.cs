// Stand-in for Rewired's enums: controller and element kinds, axis halves, action types and key codes.
using System;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Mouse,
        Joystick
    }

    public enum ControllerElementType
    {
        Axis,
        Button
    }

    public enum Pole
    {
        Positive,
        Negative
    }

    public enum AxisRange
    {
        Full,
        Positive,
        Negative
    }

    public enum InputActionType
    {
        Axis,
        Button
    }

    // The engine's key codes under Rewired's name: a value is the engine KeyCode's number.
    public enum KeyboardKeyCode
    {
        None = 0
    }

    [Flags]
    public enum ModifierKeyFlags
    {
        None = 0
    }
}
