/*
 * Each PollKeys call resets the one AxisValueBuffer, fills it first from the fixed button checks
 * and then from the name-to-axis table, and passes that same buffer instance to the combined
 * handler delegate. RegisterListener adds only listeners that are ComponentBase3; any other
 * listener is silently ignored. Most axis writes are checked against the injected mask service by
 * axis index, so InputService must be injected before the first poll. Handlers should read the
 * buffer during the call, because the next poll resets it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Turns editing keys into axis values once per PollKeys call and passes the buffer to every
/// registered handler.
/// </summary>
internal sealed class EditingInputReader : ComponentBase4, IComponent
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IInputMaskService inputService;

	/// <summary>
	/// Maps input names to axis numbers. Each number is both the EditingInputAxis written and the
	/// index passed to IsAllowed.
	/// </summary>
	private Dictionary<string, int> axisBindings;

	/// <summary>
	/// Seconds the undo input has been held. It grows until it passes 0.75 and is reset only on the
	/// release frame.
	/// </summary>
	private float undoHoldTime;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<AxisValueBuffer> editingInputHandlers = delegate
	{
	};

	private AxisValueBuffer axisValues = new AxisValueBuffer();

	public EditingInputReader()
	{
		InitAxisBindings();
	}

	[Inject]
	internal IInputMaskService InputService
	{
		private get
		{
			return inputService;
		}
		set
		{
			inputService = value;
		}
	}

	public void RegisterListener(ICharacterInputListener listener)
	{
		ComponentBase3 component = listener as ComponentBase3;
		if (component != null)
		{
			AddHandler(component.HandleEditingInput);
		}
	}

	public void UnregisterListener(ICharacterInputListener listener)
	{
		ComponentBase3 component = listener as ComponentBase3;
		if (component != null)
		{
			RemoveHandler(component.HandleEditingInput);
		}
	}

	public void PollKeys()
	{
		// Reset first so values written in an earlier poll do not carry over.
		axisValues.ResetValues();
		// Button axes are written first. The table includes the undo and centre-of-mass input
		// names used there as well, so a table write in the same poll can overwrite them.
		ReadButtonAxes();
		using (Dictionary<string, int>.Enumerator enumerator = axisBindings.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, int> current = enumerator.Current;
				// Acts only on the frame the button goes down and writes the sign of the axis.
				// Unity's Mathf.Sign gives 1 for 0.3, -1 for -0.7 and 1 for 0.
				if (PlayerInputService.GetInstance().IsButtonDownByName(current.Key))
				{
					float axis = PlayerInputService.GetInstance().GetAxisByName(current.Key);
					// A masked axis is written as 0 explicitly, so it cannot keep any value set by
					// ReadButtonAxes.
					if (!InputService.IsAllowed(InputMask.UserInputCategory.EditingInputAxis, current.Value))
					{
						axisValues.SetAxisValue((EditingInputAxis)current.Value, 0f);
					}
					else
					{
						axisValues.SetAxisValue((EditingInputAxis)current.Value, Mathf.Sign(axis));
					}
				}
			}
		}
		editingInputHandlers(axisValues);
	}

	private void InitAxisBindings()
	{
		axisBindings = new Dictionary<string, int>();
		axisBindings.Add(StringLookup.Lookup(1458754174), 1);
		axisBindings.Add(StringLookup.Lookup(1458754155), 2);
		axisBindings.Add(StringLookup.Lookup(1458754131), 8);
		axisBindings.Add(StringLookup.Lookup(1458755000), 9);
		axisBindings.Add(StringLookup.Lookup(1458754977), 10);
		axisBindings.Add(StringLookup.Lookup(1458754962), 14);
		axisBindings.Add(StringLookup.Lookup(1458754959), 11);
		axisBindings.Add(StringLookup.Lookup(1458755069), 12);
		axisBindings.Add(StringLookup.Lookup(1458755052), 13);
	}

	private void ReadButtonAxes()
	{
		// Rotate writes 1 on release. When the button is neither released nor held, it writes the
		// raw axis; while it is held, nothing is written.
		if (PlayerInputService.GetInstance().IsButtonUpByName(StringLookup.Lookup(1458755037)))
		{
			if (InputService.IsAllowed(InputMask.UserInputCategory.EditingInputAxis, 0))
			{
				axisValues.SetAxisValue(EditingInputAxis.ROTATE_CUBE, 1f);
			}
		}
		else if (!PlayerInputService.GetInstance().IsButtonHeldByName(StringLookup.Lookup(1458755037)) && InputService.IsAllowed(InputMask.UserInputCategory.EditingInputAxis, 0))
		{
			float axis = PlayerInputService.GetInstance().GetAxisByName(StringLookup.Lookup(1458755037));
			axisValues.SetAxisValue(EditingInputAxis.ROTATE_CUBE, axis);
		}
		// The mirror line moves on release with no mask check. If both buttons are released in the
		// same frame, -1 wins.
		if (PlayerInputService.GetInstance().IsButtonUpByName(StringLookup.Lookup(1458755023)))
		{
			axisValues.SetAxisValue(EditingInputAxis.MOVE_MIRROR_LINE, -1f);
		}
		else if (PlayerInputService.GetInstance().IsButtonUpByName(StringLookup.Lookup(1458754859)))
		{
			axisValues.SetAxisValue(EditingInputAxis.MOVE_MIRROR_LINE, 1f);
		}
		// For each nudge axis, a positive release takes precedence over a negative release in the
		// same frame.
		if (PlayerInputService.GetInstance().IsButtonUpByName(StringLookup.Lookup(1458754838)))
		{
			if (InputService.IsAllowed(InputMask.UserInputCategory.EditingInputAxis, 4))
			{
				axisValues.SetAxisValue(EditingInputAxis.NUDGE_ROBOT_X, 1f);
			}
		}
		else if (PlayerInputService.GetInstance().IsButtonUpByName(StringLookup.Lookup(1458754943)) && InputService.IsAllowed(InputMask.UserInputCategory.EditingInputAxis, 4))
		{
			axisValues.SetAxisValue(EditingInputAxis.NUDGE_ROBOT_X, -1f);
		}
		if (PlayerInputService.GetInstance().IsButtonUpByName(StringLookup.Lookup(1458754917)))
		{
			if (InputService.IsAllowed(InputMask.UserInputCategory.EditingInputAxis, 5))
			{
				axisValues.SetAxisValue(EditingInputAxis.NUDGE_ROBOT_Y, 1f);
			}
		}
		else if (PlayerInputService.GetInstance().IsButtonUpByName(StringLookup.Lookup(1458754889)) && InputService.IsAllowed(InputMask.UserInputCategory.EditingInputAxis, 5))
		{
			axisValues.SetAxisValue(EditingInputAxis.NUDGE_ROBOT_Y, -1f);
		}
		if (PlayerInputService.GetInstance().IsButtonUpByName(StringLookup.Lookup(1458754751)))
		{
			if (InputService.IsAllowed(InputMask.UserInputCategory.EditingInputAxis, 6))
			{
				axisValues.SetAxisValue(EditingInputAxis.NUDGE_ROBOT_Z, 1f);
			}
		}
		else if (PlayerInputService.GetInstance().IsButtonUpByName(StringLookup.Lookup(1458754726)) && InputService.IsAllowed(InputMask.UserInputCategory.EditingInputAxis, 6))
		{
			axisValues.SetAxisValue(EditingInputAxis.NUDGE_ROBOT_Z, -1f);
		}
		if (PlayerInputService.GetInstance().IsButtonHeldByName(StringLookup.Lookup(1458754700)))
		{
			axisValues.SetAxisValue(EditingInputAxis.MULTIPLIER, 1f);
		}
		if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458755052)) && InputService.IsAllowed(InputMask.UserInputCategory.EditingInputAxis, 13))
		{
			axisValues.SetAxisValue(EditingInputAxis.TOGGLE_CENTER_OF_MASS, 1f);
		}
		// With a steady 0.02 s per frame, 38 held frames bring the timer to 0.76. Undo then fires
		// on every later frame the input stays held.
		if (PlayerInputService.GetInstance().IsButtonHeldByName(StringLookup.Lookup(1458754962)))
		{
			if (undoHoldTime > 0.75f)
			{
				axisValues.SetAxisValue(EditingInputAxis.UNDO_LAST_ACTION, 1f);
			}
			else
			{
				undoHoldTime += Time.deltaTime;
			}
		}
		else if (PlayerInputService.GetInstance().IsButtonUpByName(StringLookup.Lookup(1458754962)))
		{
			undoHoldTime = 0f;
		}
	}

	/// <summary>
	/// Lock-free add: it retries until no other thread has swapped the delegate between the read
	/// and the CompareExchange.
	/// </summary>
	private void AddHandler(Action<AxisValueBuffer> _method)
	{
		Action<AxisValueBuffer> action = editingInputHandlers;
		Action<AxisValueBuffer> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref editingInputHandlers, (Action<AxisValueBuffer>)Delegate.Combine(action2, _method), action);
		}
		while (action != action2);
	}

	/// <summary>
	/// Delegate.Remove drops the last matching handler, and it leaves the delegate unchanged when
	/// the handler is absent. The initial empty delegate is never removed.
	/// </summary>
	private void RemoveHandler(Action<AxisValueBuffer> _method)
	{
		Action<AxisValueBuffer> action = editingInputHandlers;
		Action<AxisValueBuffer> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref editingInputHandlers, (Action<AxisValueBuffer>)Delegate.Remove(action2, _method), action);
		}
		while (action != action2);
	}
}
