/*
 * Reads Rewired's controllers for player 0 to produce display names for mouse and joystick
 * elements, maps from display names back to element names, and per-category binding groups.
 * BuildCategories walks the assignable categories. For each assignable action, BuildCategory adds
 * a keyboard, a mouse and a joystick binding, split into positive and negative halves for axes
 * that have both pole names. Display names come from StringTable, and on the button lists and maps
 * each axis element becomes two entries built from lookup strings.
 */
using System;
using System.Collections.Generic;
using Rewired;
using Svelto.DataStructures;

internal sealed class InputBindingsBuilder
{
	/// <summary>
	/// Localized names of the mouse axes, one per axis in identifier order.
	/// </summary>
	public FasterList<string> GetMouseAxisNames()
	{
		Player player = ReInput.players.GetPlayer(0);
		FasterList<string> fasterList = new FasterList<string>();
		for (int i = 0; i < player.controllers.Mouse.AxisElementIdentifiers.Count; i++)
		{
			fasterList.Add(StringTable.Instance.GetString(player.controllers.Mouse.AxisElementIdentifiers[i].name));
		}
		return fasterList;
	}

	/// <summary>
	/// Axis elements yield two entries, built with two format strings around the localized name,
	/// and other elements yield one. For example, two axes and three buttons in the identifier list
	/// give seven names.
	/// </summary>
	public FasterList<string> GetMouseButtonNames()
	{
		Player player = ReInput.players.GetPlayer(0);
		FasterList<string> fasterList = new FasterList<string>();
		for (int i = 0; i < player.controllers.Mouse.ElementIdentifiers.Count; i++)
		{
			string mouseJoystickString = StringTable.Instance.GetString(player.controllers.Mouse.ElementIdentifiers[i].name);
			if (player.controllers.Mouse.ElementIdentifiers[i].elementType == ControllerElementType.Axis)
			{
				fasterList.Add(string.Format(StringLookup.Lookup(1458743849), mouseJoystickString));
				fasterList.Add(string.Format(StringLookup.Lookup(1458743845), mouseJoystickString));
			}
			else
			{
				fasterList.Add(mouseJoystickString);
			}
		}
		return fasterList;
	}

	/// <summary>
	/// Maps localized names back to raw element names. Keys from the axis loop and from the
	/// non-axis branch go in with Add, which throws if the key is already present, while the two
	/// axis keys use the indexer and replace any earlier value.
	/// </summary>
	public Dictionary<string, string> GetMouseNameMap()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		Player player = ReInput.players.GetPlayer(0);
		string text = string.Empty;
		for (int i = 0; i < player.controllers.Mouse.AxisElementIdentifiers.Count; i++)
		{
			text = player.controllers.Mouse.AxisElementIdentifiers[i].name;
			dictionary.Add(StringTable.Instance.GetString(text), text);
		}
		for (int j = 0; j < player.controllers.Mouse.ElementIdentifiers.Count; j++)
		{
			text = player.controllers.Mouse.ElementIdentifiers[j].name;
			string mouseJoystickString = StringTable.Instance.GetString(text);
			if (player.controllers.Mouse.ElementIdentifiers[j].elementType == ControllerElementType.Axis)
			{
				// A hidden format string may name no element, which gives every axis the same key.
				dictionary[string.Format(StringLookup.Lookup(1458743849), mouseJoystickString)] = string.Format(StringLookup.Lookup(1458743849), text);
				dictionary[string.Format(StringLookup.Lookup(1458743845), mouseJoystickString)] = string.Format(StringLookup.Lookup(1458743845), text);
			}
			else
			{
				dictionary.Add(mouseJoystickString, text);
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Raw, unlocalized axis names of every joystick, taken joystick by joystick, so an axis
	/// present on several joysticks appears more than once.
	/// </summary>
	public FasterList<string> GetJoystickAxisNames()
	{
		Player player = ReInput.players.GetPlayer(0);
		FasterList<string> fasterList = new FasterList<string>();
		for (int i = 0; i < player.controllers.Joysticks.Count; i++)
		{
			for (int j = 0; j < player.controllers.Joysticks[i].AxisElementIdentifiers.Count; j++)
			{
				fasterList.Add(player.controllers.Joysticks[i].AxisElementIdentifiers[j].name);
			}
		}
		return fasterList;
	}

	/// <summary>
	/// Axis elements get two entries, the raw name plus each of two suffixes, and other elements
	/// appear once under their raw name. Nothing here passes through StringTable.
	/// </summary>
	public FasterList<string> GetJoystickButtonNames()
	{
		Player player = ReInput.players.GetPlayer(0);
		FasterList<string> fasterList = new FasterList<string>();
		for (int i = 0; i < player.controllers.Joysticks.Count; i++)
		{
			for (int j = 0; j < player.controllers.Joysticks[i].ElementIdentifiers.Count; j++)
			{
				if (player.controllers.Joysticks[i].ElementIdentifiers[j].elementType == ControllerElementType.Axis)
				{
					fasterList.Add(player.controllers.Joysticks[i].ElementIdentifiers[j].name + StringLookup.Lookup(1458744007));
					fasterList.Add(player.controllers.Joysticks[i].ElementIdentifiers[j].name + StringLookup.Lookup(1458743870));
				}
				else
				{
					fasterList.Add(player.controllers.Joysticks[i].ElementIdentifiers[j].name);
				}
			}
		}
		return fasterList;
	}

	/// <summary>
	/// Unlike the mouse map, every write here uses the indexer, so a display name repeated across
	/// joysticks keeps the value from the last joystick and nothing throws.
	/// </summary>
	public Dictionary<string, string> GetJoystickNameMap()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		Player player = ReInput.players.GetPlayer(0);
		string text = string.Empty;
		for (int i = 0; i < player.controllers.Joysticks.Count; i++)
		{
			for (int j = 0; j < player.controllers.Joysticks[i].AxisElementIdentifiers.Count; j++)
			{
				text = player.controllers.Joysticks[i].AxisElementIdentifiers[j].name;
				dictionary[StringTable.Instance.GetString(text)] = text;
			}
			for (int k = 0; k < player.controllers.Joysticks[i].ElementIdentifiers.Count; k++)
			{
				text = player.controllers.Joysticks[i].ElementIdentifiers[k].name;
				string mouseJoystickString = StringTable.Instance.GetString(text);
				if (player.controllers.Joysticks[i].ElementIdentifiers[k].elementType == ControllerElementType.Axis)
				{
					dictionary[string.Format(StringLookup.Lookup(1458743849), mouseJoystickString)] = string.Format(StringLookup.Lookup(1458743849), text);
					dictionary[string.Format(StringLookup.Lookup(1458743845), mouseJoystickString)] = string.Format(StringLookup.Lookup(1458743845), text);
				}
				else
				{
					dictionary[mouseJoystickString] = text;
				}
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Capacity is the total category count, though only user-assignable categories are added. Add
	/// throws if two assignable categories share an id.
	/// </summary>
	public Dictionary<int, ItemGroup2> BuildCategories()
	{
		IList<InputCategory> inputCategories = PlayerInputService.GetInstance().GetActionCategories();
		Dictionary<int, ItemGroup2> dictionary = new Dictionary<int, ItemGroup2>(inputCategories.Count);
		foreach (InputCategory item in inputCategories)
		{
			if (item.userAssignable)
			{
				ItemGroup2 value = BuildCategory(item);
				dictionary.Add(item.id, value);
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Each add to Items uses the current count as its key, so keys follow insertion order. If
	/// Items starts empty, a plain action followed by a two-pole axis gives keys 0-2 (keyboard,
	/// mouse, joystick) for the first, then 3-5 positive and 6-8 negative for the second.
	/// </summary>
	private ItemGroup2 BuildCategory(InputCategory category)
	{
		ItemGroup2 itemGroup = new ItemGroup2();
		itemGroup.Id = category.id;
		itemGroup.Name = category.descriptiveName;
		IEnumerable<InputAction> actionsInCategory = PlayerInputService.GetInstance().GetActionsInCategory(category.id);
		ControllerMap keyboardLayoutMap = GetFirstMap(ControllerType.Keyboard, category.name);
		ControllerMap mouseLayoutMap = GetFirstMap(ControllerType.Mouse, category.name);
		ControllerMap joystickMap = GetFirstMap(ControllerType.Joystick, category.name);
		foreach (InputAction item in actionsInCategory)
		{
			if (item.userAssignable)
			{
				// An axis is split into poles only when both pole names are non-empty; an axis
				// missing either name is added once with isAxis true.
				bool flag = item.type == InputActionType.Axis;
				if (flag && item.negativeDescriptiveName != string.Empty && item.positiveDescriptiveName != string.Empty)
				{
					AddPoleBindings(ref itemGroup, keyboardLayoutMap, mouseLayoutMap, joystickMap, item, Pole.Positive);
					AddPoleBindings(ref itemGroup, keyboardLayoutMap, mouseLayoutMap, joystickMap, item, Pole.Negative);
				}
				else
				{
					AddActionBindings(ref itemGroup, keyboardLayoutMap, mouseLayoutMap, joystickMap, item, flag);
				}
			}
		}
		return itemGroup;
	}

	/// <summary>
	/// Searches the maps of controller id 0 for the given type and category name; both binding
	/// builders below accept a null map.
	/// </summary>
	private ControllerMap GetFirstMap(ControllerType type, string categoryFilter)
	{
		Player player = ReInput.players.GetPlayer(0);
		return player.controllers.maps.GetFirstMapInCategory(type, 0, categoryFilter);
	}

	private void AddActionBindings(ref ItemGroup2 controllerLayout, ControllerMap keyboardLayoutMap, ControllerMap mouseLayoutMap, ControllerMap joystickMap, InputAction inputAction, bool isAxis)
	{
		ActionElementBinding item = CreateBinding(keyboardLayoutMap, inputAction, isAxis);
		ActionElementBinding item2 = CreateBinding(mouseLayoutMap, inputAction, isAxis);
		ActionElementBinding item3 = CreateBinding(joystickMap, inputAction, isAxis);
		controllerLayout.Items.Add(controllerLayout.Items.Count, item);
		controllerLayout.Items.Add(controllerLayout.Items.Count, item2);
		controllerLayout.Items.Add(controllerLayout.Items.Count, item3);
	}

	private void AddPoleBindings(ref ItemGroup2 controllerLayout, ControllerMap keyboardLayoutMap, ControllerMap mouseLayoutMap, ControllerMap joystickMap, InputAction inputAction, Pole pole)
	{
		ActionElementBinding item = CreatePoleBinding(keyboardLayoutMap, inputAction, pole);
		ActionElementBinding item2 = CreatePoleBinding(mouseLayoutMap, inputAction, pole);
		ActionElementBinding item3 = CreatePoleBinding(joystickMap, inputAction, pole);
		controllerLayout.Items.Add(controllerLayout.Items.Count, item);
		controllerLayout.Items.Add(controllerLayout.Items.Count, item2);
		controllerLayout.Items.Add(controllerLayout.Items.Count, item3);
	}

	/// <summary>
	/// Keeps every element map for the action, tagged Pole.Positive. With no map, the binding gets
	/// null bindings rather than an empty list.
	/// </summary>
	private ActionElementBinding CreateBinding(ControllerMap controllerMap, InputAction action, bool isAxis)
	{
		IEnumerable<ActionElementMap> bindings = null;
		if (controllerMap != null)
		{
			bindings = controllerMap.GetElementMapsWithAction(action.id);
		}
		return new ActionElementBinding(action.id, action.descriptiveName, Pole.Positive, bindings, controllerMap, action.type, isAxis);
	}

	/// <summary>
	/// Keeps only the element maps whose axis contribution equals the pole and names the binding
	/// after that pole. The list is empty, not null, when there is no map, and isAxis is passed as
	/// false.
	/// </summary>
	private ActionElementBinding CreatePoleBinding(ControllerMap controllerMap, InputAction action, Pole pole)
	{
		IEnumerable<ActionElementMap> enumerable = null;
		if (controllerMap != null)
		{
			enumerable = controllerMap.GetElementMapsWithAction(action.id);
		}
		FasterList<ActionElementMap> fasterList = new FasterList<ActionElementMap>();
		string actionName;
		if (pole == Pole.Positive)
		{
			actionName = action.positiveDescriptiveName;
		}
		else
		{
			actionName = action.negativeDescriptiveName;
		}
		if (enumerable != null)
		{
			foreach (ActionElementMap item in enumerable)
			{
				if (item.axisContribution == pole)
				{
					fasterList.Add(item);
				}
			}
		}
		return new ActionElementBinding(action.id, actionName, pole, fasterList, controllerMap, action.type, false);
	}

	/// <summary>
	/// Any slot other than the three listed maps to Keyboard.
	/// </summary>
	public static ControllerType ToControllerType(InputAssignmentButton.AssignmentSlot type)
	{
		switch (type)
		{
		case InputAssignmentButton.AssignmentSlot.Keyboard:
			return ControllerType.Keyboard;
		case InputAssignmentButton.AssignmentSlot.Mouse:
			return ControllerType.Mouse;
		case InputAssignmentButton.AssignmentSlot.Joystick:
			return ControllerType.Joystick;
		default:
			return ControllerType.Keyboard;
		}
	}
}
