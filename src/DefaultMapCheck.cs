using System.Collections.Generic;
using Rewired;

/// <summary>
/// Keeps the default keyboard bindings that a saved file predates. A file written for another
/// number of keyboards than the one expected holds an older keyboard layout: once its maps are
/// imported, each default binding whose action was left with no key for its direction is bound
/// again to its default key, unless an imported binding took that key.
/// </summary>
internal sealed class DefaultMapCheck
{
    private readonly SaveDataManager owner;
    private readonly bool savedLayoutIsCurrent;
    private readonly Dictionary<int, Player> players = new Dictionary<int, Player>();
    private readonly Dictionary<int, List<KeyValuePair<int, ActionElementMap>>> defaults = new Dictionary<int, List<KeyValuePair<int, ActionElementMap>>>();

    public DefaultMapCheck(SaveDataManager owner, uint expectedNumKeyboards, uint loadedNumKeyboards)
    {
        this.owner = owner;
        savedLayoutIsCurrent = expectedNumKeyboards == loadedNumKeyboards;
    }

    /// <summary>
    /// Records the player's keyboard bindings before the saved maps are imported over them.
    /// </summary>
    public void AddDefault(Player player, int controllerId, ControllerType controllerType)
    {
        if (savedLayoutIsCurrent || controllerType != ControllerType.Keyboard)
        {
            return;
        }
        List<KeyValuePair<int, ActionElementMap>> bindings = new List<KeyValuePair<int, ActionElementMap>>();
        foreach (ControllerMap map in player.controllers.maps.GetMaps(controllerType, controllerId))
        {
            foreach (ActionElementMap aem in map.GetElementMaps())
            {
                bindings.Add(new KeyValuePair<int, ActionElementMap>(map.categoryId, aem));
            }
        }
        players[controllerId] = player;
        defaults[controllerId] = bindings;
    }

    public void SetDefaultIsEnabled(int controllerId, ControllerType controllerType)
    {
        List<KeyValuePair<int, ActionElementMap>> bindings;
        if (controllerType != ControllerType.Keyboard || !defaults.TryGetValue(controllerId, out bindings))
        {
            return;
        }
        Player player = players[controllerId];
        foreach (KeyValuePair<int, ActionElementMap> binding in bindings)
        {
            ControllerMap map = player.controllers.maps.GetFirstMapInCategory(controllerType, controllerId, binding.Key);
            if (map != null && !IsBound(map, binding.Value) && !IsKeyTaken(map, binding.Value.keyCode))
            {
                owner.ReplaceElementMapWithKey(controllerId, controllerType, map, binding.Value, binding.Value.keyCode);
            }
        }
        defaults.Remove(controllerId);
        players.Remove(controllerId);
    }

    private static bool IsBound(ControllerMap map, ActionElementMap binding)
    {
        foreach (ActionElementMap aem in map.GetElementMapsWithAction(binding.actionId))
        {
            if (aem.axisContribution == binding.axisContribution)
            {
                return true;
            }
        }
        return false;
    }

    private static bool IsKeyTaken(ControllerMap map, UnityEngine.KeyCode keyCode)
    {
        foreach (ActionElementMap aem in map.GetElementMaps())
        {
            if (aem.keyCode == keyCode)
            {
                return true;
            }
        }
        return false;
    }
}
