/*
 * Lazily creates one shared wrapper around Rewired player 0, captured once on the first
 * GetInstance call and never refreshed. It exposes axis, button and key queries by action name or
 * ID, and resolves the key label or keyboard code bound to an action. An action name containing
 * either of two marker substrings is treated as one pole of an axis. The markers are stripped to
 * get the real action name, and the element map whose axisContribution matches that marker's pole
 * is chosen. Controller listeners are wrapped in lambdas, and the wrappers are remembered per
 * Action so they can later be unsubscribed from ReInput's static events.
 */
using Rewired;
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class PlayerInputService
{
    #region private fields
    /// <summary>
    /// Read only by the constructor, so changing it after the instance exists has no effect.
    /// </summary>
    private int playerId = 0;
    private Player player;

    /// <summary>
    /// Created on the first GetInstance call and never reset.
    /// </summary>
    private static PlayerInputService instanceFIELD = null;

    /// <summary>
    /// Unsubscribing needs the same delegate instance that was subscribed, so the wrapper lambda is
    /// stored under the caller's Action.
    /// </summary>
    private readonly Dictionary<Action, Action<ControllerStatusChangedEventArgs>> connectedListeners = new Dictionary<Action, Action<ControllerStatusChangedEventArgs>>();
    private readonly Dictionary<Action, Action<ControllerStatusChangedEventArgs>> disconnectedListeners = new Dictionary<Action, Action<ControllerStatusChangedEventArgs>>();
    #endregion

    #region Constructor, instance and ctor
    private PlayerInputService()
    {
        player = ReInput.players.GetPlayer(playerId);
    }

    public static PlayerInputService GetInstance()
    {
        if (instanceFIELD == null)
        {
            instanceFIELD = new PlayerInputService();
        }
        return instanceFIELD;
    }
    #endregion

    #region public accessors
    public float GetAxisByName(string actionName)
    {
        return player.GetAxis(actionName);
    }

    public float GetAxisById(int actionName)
    {
        return player.GetAxis(actionName);
    }

    public bool IsButtonDownByName(string actionName)
    {
        return player.GetButtonDown(actionName);
    }

    public bool IsButtonDownById(int actionName)
    {
        return player.GetButtonDown(actionName);
    }

    public bool IsButtonUpByName(string actionName)
    {
        return player.GetButtonUp(actionName);
    }

    public bool IsButtonUpById(int actionName)
    {
        return player.GetButtonUp(actionName);
    }

    public bool IsButtonHeldByName(string actionName)
    {
        return player.GetButton(actionName);
    }

    public bool IsButtonHeldById(int actionName)
    {
        return player.GetButton(actionName);
    }

    public bool IsKeyPressed(KeyCode key)
    {
        return player.controllers.Keyboard.GetKey(key);
    }

    public String GetButtonKeyLabel(string actionName)
    {
        // Axis-pole names go to GetKeyNameFromAxis. Other names use the first button map's element
        // name in upper case, or an empty string if the action has no button map.
        if (actionName.Contains(StringLookup.Lookup(1458744023)) || actionName.Contains(StringLookup.Lookup(1458744015)))
        {                                                       // which end
            return GetKeyNameFromAxis(actionName);
        }
        else
        {
            ActionElementMap temp = player.controllers.maps.GetFirstButtonMapWithAction(actionName, true);
            if (temp == null)
                return string.Empty;
            return temp.elementIdentifierName.ToUpper();
        }
    }

    public KeyboardKeyCode GetKeyboardKeyCode(string actionName)
    {
        // The markers are checked against the full name, while the lookup below uses the name with
        // both markers removed.
        if (actionName.Contains(StringLookup.Lookup(1458744023)) || actionName.Contains(StringLookup.Lookup(1458744015)))             // accessed through which end of an axis? 
        {
            string actionNameReal = actionName.Replace(StringLookup.Lookup(1458744023), string.Empty).Replace(StringLookup.Lookup(1458744015), string.Empty);
            IEnumerable<ActionElementMap> temp = player.controllers.maps.ElementMapsWithAction(actionNameReal, true);
            IEnumerator<ActionElementMap> tempEnumerator = temp.GetEnumerator();
            while (tempEnumerator.MoveNext())
            {
                ActionElementMap current = tempEnumerator.Current;
                // The first map in enumeration order whose pole matches a marker in the name wins.
                // If the name contains both markers, either pole qualifies.
                if ((actionName.Contains(StringLookup.Lookup(1458744023)) && current.axisContribution == Pole.Positive) ||
                    (actionName.Contains(StringLookup.Lookup(1458744015)) && current.axisContribution == Pole.Negative))
                {
                    return current.keyboardKeyCode;
                }
            }
        }

        // Reached for plain actions and for axis names with no pole match; returns
        // KeyboardKeyCode.None when the action has no button map.
        ActionElementMap entry = player.controllers.maps.GetFirstButtonMapWithAction(actionName, true);
        return entry == null ? KeyboardKeyCode.None : entry.keyboardKeyCode;
    }

    /// <summary>
    /// Returns the upper-cased element name of the first map matching the pole. If none matches,
    /// the action name comes back unchanged, markers included.
    /// </summary>
    private String GetKeyNameFromAxis(string actionName)
    {
        string actionNameReal = actionName.Replace(StringLookup.Lookup(1458744023), string.Empty).Replace(StringLookup.Lookup(1458744015), string.Empty);
        IEnumerable<ActionElementMap> temp = player.controllers.maps.ElementMapsWithAction(actionNameReal, true);
        IEnumerator<ActionElementMap> tempEnumerator = temp.GetEnumerator();
        while (tempEnumerator.MoveNext())
        {
            ActionElementMap current = tempEnumerator.Current;
            if ((actionName.Contains(StringLookup.Lookup(1458744023)) && current.axisContribution == Pole.Positive) ||
                (actionName.Contains(StringLookup.Lookup(1458744015)) && current.axisContribution == Pole.Negative))
            {
                return current.elementIdentifierName.ToUpper();
            }
        }
        return actionName;
    }

    public IList<InputCategory> GetActionCategories()
    {
        return ReInput.mapping.ActionCategories;
    }

    public IEnumerable<InputAction> GetActionsInCategory(int actionCategoryID)
    {
        return getActionsHelper(actionCategoryID);
    }

    /// <summary>
    /// Only actions listed in InputActionNames.ACTION_INDEX are considered, and they come back in
    /// that order in a new list on each call.
    /// </summary>
    private IEnumerable<InputAction> getActionsHelper(int actionCategory)
    {
        List<InputAction> temp = new List<InputAction>();
        for (int i = 0; i < InputActionNames.ACTION_INDEX.Length; i++)
        {
            InputAction tempAction = ReInput.mapping.GetAction(InputActionNames.ACTION_INDEX[i]);
            if (tempAction.categoryId == actionCategory)
            {
                temp.Add(tempAction);
            }
        }
        return temp;
    }

    /// <summary>
    /// The wrapper ignores the event arguments. Adding the same action twice subscribes two
    /// wrappers, but the map keeps only the latest, so a single Remove unsubscribes only one of
    /// them.
    /// </summary>
    public void AddControllerConnectedListener(Action action)
    {
        Action<ControllerStatusChangedEventArgs> tempListener = (args) =>
        {
            action();
        };
        if (action != null)
        {
            connectedListeners[action] = tempListener;
        }
        ReInput.ControllerConnectedEvent += tempListener;
    }

    public void AddControllerDisconnectedListener(Action action)
    {
        Action<ControllerStatusChangedEventArgs> tempListener = (args) =>
        {
            action();
        };
        if (action != null)
        {
            disconnectedListeners[action] = tempListener;
        }
        ReInput.ControllerDisconnectedEvent += tempListener;
    }

    /// <summary>
    /// Only actions recorded by AddControllerConnectedListener are removed; a null or unknown
    /// action is ignored.
    /// </summary>
    public void RemoveControllerConnectedListener(Action action)
    {
        Action<ControllerStatusChangedEventArgs> tempListener;
        if (action != null && connectedListeners.TryGetValue(action, out tempListener))
        {
            connectedListeners.Remove(action);
            ReInput.ControllerConnectedEvent -= tempListener;
        }
    }

    /// <summary>
    /// Same rules as the connected case, but against the disconnected map and event.
    /// </summary>
    public void RemoveControllerDisconnectedListener(Action action)
    {
        Action<ControllerStatusChangedEventArgs> tempListener;
        if (action != null && disconnectedListeners.TryGetValue(action, out tempListener))
        {
            disconnectedListeners.Remove(action);
            ReInput.ControllerDisconnectedEvent -= tempListener;
        }
    }
    #endregion
}
