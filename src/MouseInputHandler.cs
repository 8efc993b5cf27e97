/*
 * Turns Unity mouse state into events. Each PollKeys call reads the three buttons and the scroll
 * axis and raises MouseButtonInput or scroll values to the listeners added through
 * RegisterListener, which sorts each listener by the interfaces it implements. Nothing is raised
 * between PollKeys calls, so it has to be called once per frame to keep button state current.
 */
using System;
using UnityEngine;

sealed class MouseInputHandler : ComponentBase4, Svelto.ES.Legacy.IComponent
{
    /// <summary>
    /// Starting from an empty delegate lets PollKeys invoke both events with no subscribers and
    /// without a null check.
    /// </summary>
    private event Action<MouseButtonInput> UI_MouseClick_Signal = delegate { };
    private event Action<float> UI_Scroll_Signal = delegate { };

    public void RegisterListener(ICharacterInputListener listener)
    {
        // A listener implementing both interfaces gets both events; one implementing neither is
        // accepted and never called.
        if (listener is IEventComponent)
            UI_MouseClick_Signal += (listener as IEventComponent).HandleEvent;

        if (listener is IScrollInputListener)
            UI_Scroll_Signal += (listener as IScrollInputListener).HandleScroll;
    }

    /// <summary>
    /// Must mirror RegisterListener with the same listener, or its handlers remain attached.
    /// </summary>
    public void UnregisterListener(ICharacterInputListener listener)
    {
        if (listener is IEventComponent)
            UI_MouseClick_Signal -= (listener as IEventComponent).HandleEvent;

        if (listener is IScrollInputListener)
            UI_Scroll_Signal -= (listener as IScrollInputListener).HandleScroll;
    }

    public void PollKeys()
    {
        // On the frame a button goes down, both GetMouseButtonDown and GetMouseButton are true, so
        // listeners get CLICK and then DOWN in the same call.
        if (Input.GetMouseButtonDown(0))
        {
            UI_MouseClick_Signal(new MouseButtonInput(MouseButton.LEFT, MouseButtonState.CLICK, Input.mousePosition));
        }

        if (Input.GetMouseButton(0))
        {
            UI_MouseClick_Signal(new MouseButtonInput(MouseButton.LEFT, MouseButtonState.DOWN, Input.mousePosition));
        }

        if (Input.GetMouseButtonDown(1))
        {
            UI_MouseClick_Signal(new MouseButtonInput(MouseButton.RIGHT, MouseButtonState.CLICK, Input.mousePosition));
        }

        if (Input.GetMouseButton(1))
        {
            UI_MouseClick_Signal(new MouseButtonInput(MouseButton.RIGHT, MouseButtonState.DOWN, Input.mousePosition));
        }

        // UP is raised only for the right button.
        if (Input.GetMouseButtonUp(1))
        {
            UI_MouseClick_Signal(new MouseButtonInput(MouseButton.RIGHT, MouseButtonState.UP, Input.mousePosition));
        }

        if (Input.GetMouseButtonDown(2))
        {
            UI_MouseClick_Signal(new MouseButtonInput(MouseButton.MIDDLE, MouseButtonState.CLICK, Input.mousePosition));
        }

        if (Input.GetMouseButton(2))
        {
            UI_MouseClick_Signal(new MouseButtonInput(MouseButton.MIDDLE, MouseButtonState.DOWN, Input.mousePosition));
        }

        if (Input.GetAxis(StringLookup.Lookup(1458744772)) != 0)
        {
            UI_Scroll_Signal(Input.GetAxis(StringLookup.Lookup(1458744772)));
        }
    }
}
