using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ExitGames.Client.Photon;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.ServiceLayer;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class ActionElementBinding
{
	private int actionId;

	private string actionName;

	private Rewired.Pole axisContribution;

	private IEnumerable<Rewired.ActionElementMap> elementMaps;

	private Rewired.ControllerMap controllerMap;

	private Rewired.InputActionType actionType;

	private bool usesFullAxis;

	public ActionElementBinding(int actionId, string actionName, Rewired.Pole axisContribution, IEnumerable<Rewired.ActionElementMap> elementMaps, Rewired.ControllerMap controllerMap, Rewired.InputActionType actionType, bool usesFullAxis)
	{
		this.actionId = actionId;
		this.actionName = actionName;
		this.axisContribution = axisContribution;
		this.elementMaps = elementMaps;
		this.controllerMap = controllerMap;
		this.actionType = actionType;
		this.usesFullAxis = usesFullAxis;
	}

	public string GetLocalizedName()
	{
		return StringTableBase<StringTable>.Instance.GetString(this.actionName);
	}

	public bool IsButtonAction()
	{
		return this.actionType == Rewired.InputActionType.Axis;
	}

	public bool IsSplitAxis()
	{
		return !this.usesFullAxis;
	}

	public string GetElementDisplayName()
	{
		if (this.elementMaps == null)
		{
			return string.Empty;
		}
		int num = 0;
		StringBuilder builder = new StringBuilder();
		foreach (Rewired.ActionElementMap actionElementMap in this.elementMaps)
		{
			if (num > 0)
			{
				builder.Append(',');
			}
			// Both direction markers are stripped before localisation. A '-' or '+' is then
			// appended to show which half of the element is bound, and several maps are joined
			// with commas.
			builder.Append(StringTableBase<StringTable>.Instance.GetString(actionElementMap.elementIdentifierName.Replace(StringLookup.Lookup(1458744023), string.Empty).Replace(StringLookup.Lookup(1458744015), string.Empty)));
			if (actionElementMap.elementIdentifierName.Contains(StringLookup.Lookup(1458744015)))
			{
				builder.Append('-');
			}
			if (actionElementMap.elementIdentifierName.Contains(StringLookup.Lookup(1458744023)))
			{
				builder.Append('+');
			}
			num++;
		}
		return builder.ToString();
	}

	public Rewired.KeyboardKeyCode GetFirstKeyboardKey()
	{
		if (this.elementMaps == null)
		{
			return Rewired.KeyboardKeyCode.None;
		}
		foreach (Rewired.ActionElementMap actionElementMap in this.elementMaps)
		{
			// Only the first element map is consulted. Later keyboard bindings for the action are
			// ignored.
			return actionElementMap.keyboardKeyCode;
		}
		return Rewired.KeyboardKeyCode.None;
	}

	public bool HasControllerMap()
	{
		return this.controllerMap != null;
	}

	public void DeleteElementMaps()
	{
		if (this.elementMaps != null)
		{
			foreach (Rewired.ActionElementMap actionElementMap in this.elementMaps)
			{
				this.controllerMap.DeleteElementMap(actionElementMap.id);
			}
		}
	}

	public void AssignPolledElement(PollingAssignment assignment)
	{
		Rewired.ElementAssignmentConflictCheck elementAssignmentConflictCheck = this.CreateConflictCheck(assignment.aecz(), assignment.aecy());
		// Conflicting bindings are removed before the new map is written, so the polled element
		// ends up bound to this action and nowhere else in the checked maps.
		this.RemoveConflicts(elementAssignmentConflictCheck);
		this.controllerMap.ReplaceOrCreateElementMap(elementAssignmentConflictCheck.ToElementAssignment());
	}

	public void AssignElementByName(string elementName, Rewired.ControllerType controllerType)
	{
		FasterList<Rewired.ControllerElementIdentifier> fasterList = new FasterList<Rewired.ControllerElementIdentifier>();
		Rewired.Player player = Rewired.ReInput.players.GetPlayer(0);
		if (controllerType == Rewired.ControllerType.Mouse)
		{
			fasterList.AddRange(player.controllers.Mouse.ElementIdentifiers);
		}
		else if (controllerType == Rewired.ControllerType.Joystick)
		{
			// Identifiers from every joystick of player 0 are searched, so a name shared by two
			// joysticks resolves to the first one found.
			for (int i = 0; i < player.controllers.Joysticks.Count; i++)
			{
				fasterList.AddRange(player.controllers.Joysticks[i].ElementIdentifiers);
			}
		}
		Rewired.ControllerElementIdentifier controllerElementIdentifier = null;
		Rewired.AxisRange axisRange = Rewired.AxisRange.Full;
		for (int j = 0; j < fasterList.Count; j++)
		{
			// A full-axis binding matches an element by its plain name. A split binding matches an
			// axis name with one of two suffixes, which picks the positive or negative half.
			// Non-axis elements match their plain name under either suffix, and the first match
			// wins.
			if (!this.IsSplitAxis())
			{
				if (elementName == fasterList[j].name)
				{
					controllerElementIdentifier = fasterList[j];
					break;
				}
			}
			else
			{
				string text = string.Empty;
				string text2 = string.Empty;
				if (fasterList[j].elementType == Rewired.ControllerElementType.Axis)
				{
					text = fasterList[j].name + StringLookup.Lookup(1458744007);
					text2 = fasterList[j].name + StringLookup.Lookup(1458743870);
				}
				else
				{
					text = fasterList[j].name;
					text2 = fasterList[j].name;
				}
				if (elementName == text)
				{
					controllerElementIdentifier = fasterList[j];
					axisRange = Rewired.AxisRange.Positive;
					break;
				}
				if (elementName == text2)
				{
					controllerElementIdentifier = fasterList[j];
					axisRange = Rewired.AxisRange.Negative;
					break;
				}
			}
		}
		// If no element carries the given name, nothing is removed and no binding changes.
		if (controllerElementIdentifier != null)
		{
			Rewired.ElementAssignmentConflictCheck elementAssignmentConflictCheck = new Rewired.ElementAssignmentConflictCheck(0, this.controllerMap.controllerType, this.controllerMap.controllerId, this.controllerMap.id, controllerElementIdentifier.elementType, controllerElementIdentifier.id, axisRange, KeyCode.None, Rewired.ModifierKeyFlags.None, this.actionId, this.axisContribution, false);
			this.RemoveConflicts(elementAssignmentConflictCheck);
			this.controllerMap.ReplaceOrCreateElementMap(elementAssignmentConflictCheck.ToElementAssignment());
		}
	}

	private void RemoveConflicts(Rewired.ElementAssignmentConflictCheck conflictCheck)
	{
		if (Rewired.ReInput.controllers.conflictChecking.DoesElementAssignmentConflict(conflictCheck, true, false))
		{
			Rewired.ReInput.controllers.conflictChecking.RemoveElementAssignmentConflicts(conflictCheck, true, false);
		}
	}

	private Rewired.ElementAssignmentConflictCheck CreateConflictCheck(Rewired.ControllerPollingInfo pollingInfo, Rewired.ModifierKeyFlags modifierKeys)
	{
		Rewired.ElementAssignmentConflictCheck result = new Rewired.ElementAssignmentConflictCheck(0, pollingInfo.controllerType, pollingInfo.controllerId, this.controllerMap.id, pollingInfo.elementType, pollingInfo.elementIdentifierId, this.GetAxisRange(pollingInfo), pollingInfo.keyboardKey, modifierKeys, this.actionId, this.axisContribution, false);
		return result;
	}

	private Rewired.AxisRange GetAxisRange(Rewired.ControllerPollingInfo pollingInfo)
	{
		// A failed poll falls back to the positive range rather than failing the assignment.
		if (!pollingInfo.success)
		{
			return Rewired.AxisRange.Positive;
		}
		Rewired.ControllerElementType elementType = pollingInfo.elementType;
		Rewired.Pole axisPole = pollingInfo.axisPole;
		Rewired.AxisRange result = Rewired.AxisRange.Positive;
		// Non-axis elements such as keys and buttons always get the positive range. An axis
		// feeding a split axis action or a non-axis action takes the half given by the pole that
		// moved.
		if (elementType == Rewired.ControllerElementType.Axis)
		{
			if (this.actionType == Rewired.InputActionType.Axis)
			{
				if (this.usesFullAxis)
				{
					result = Rewired.AxisRange.Full;
				}
				else
				{
					Rewired.AxisRange axisRange;
					if (axisPole == Rewired.Pole.Positive)
					{
						axisRange = Rewired.AxisRange.Positive;
					}
					else
					{
						axisRange = Rewired.AxisRange.Negative;
					}
					result = axisRange;
				}
			}
			else
			{
				Rewired.AxisRange axisRange2;
				if (axisPole == Rewired.Pole.Positive)
				{
					axisRange2 = Rewired.AxisRange.Positive;
				}
				else
				{
					axisRange2 = Rewired.AxisRange.Negative;
				}
				result = axisRange2;
			}
		}
		return result;
	}
}
