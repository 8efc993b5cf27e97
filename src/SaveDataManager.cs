/*
 * Saves and restores Rewired controller bindings and joystick calibration as one XML file per
 * logged-in username. Save writes every Rewired player's controller maps and every joystick's
 * calibration as name/data entries. Load finds those entries again by rebuilding the same names
 * from live players, controllers, categories and layouts, so the save-side and load-side name
 * builders must stay in step. Saved maps are loaded into a holding Rewired player, and each
 * user-assignable binding is then merged into the player's existing map after same-action bindings
 * and conflicts are removed. A DefaultMapCheck created during load is told about each controller
 * before and after its merge.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Rewired;
using UnityEngine;

internal sealed class SaveDataManager : ISaveDataManager
{
    /// <summary>
    /// Keyboard count read from the file, or 0 when the element is absent or unparsable. It is
    /// passed to DefaultMapCheck together with the fixed 2 that Save writes.
    /// </summary>
    private uint loadedNumKeyboards;
    /// <summary>
    /// Recreated on every load; SetDefaultControllerMaps needs it, so that method must only run
    /// from LoadControlsFromXml after this field is set.
    /// </summary>
    private DefaultMapCheck defaultMapCheck;

    private string GetSaveFilePath()
    {
        // Each username gets its own file, so a different login reads and writes a different file.
        return Authentication.User.Instance().Username + StringLookup.Lookup(1458758693);
    }

    public void Save()
    {
        string path = GetSaveFilePath();
        XmlDocument xmlDocument = CreateControllerXmlData();
        // Null means building failed and was logged; the existing file is then left untouched.
        if (xmlDocument != null)
        {
            xmlDocument.Save(path);
        }
    }

    public void Load()
    {
        string path = GetSaveFilePath();
        if (!File.Exists(path))
        {
            // Without a file, the current bindings are kept as they are.
            return;
        }
        var xmlDocument = new XmlDocument();
        xmlDocument.Load(path);
        LoadControlsFromXml(xmlDocument);
    }

    public bool HasSaveFile()
    {
        string path = GetSaveFilePath();
        return File.Exists(path);
    }

    public void ResetToDefaultMaps()
    {
        // Resets only player 0, once for each value in the ControllerType enum.
        Rewired.Player player = ReInput.players.GetPlayer(0);
        foreach (ControllerType controllerType in Enum.GetValues(typeof(ControllerType)))
        {
            player.controllers.maps.LoadDefaultMaps(controllerType);
        }
    }

    public void DeleteSaveFile()
    {
        string path = GetSaveFilePath();
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    /// <summary>
    ///     PCのコントローラ設定を保存.
    /// </summary>
    private XmlDocument CreateControllerXmlData()
    {
        try
        {
            var doc = new XmlDocument();

            // Layout built below: a root holding a keyboard-count element, a players element with
            // one child per player (name node first, then controllers holding name/data entries),
            // and a joysticks element of calibration entries.
            var root = doc.CreateElement(XmlConvert.EncodeLocalName(StringLookup.Lookup(1458758665)));

            var numKeyboards = doc.CreateElement(XmlConvert.EncodeLocalName(StringLookup.Lookup(1458758658)));
            // Always written as 2, which matches the constant passed to DefaultMapCheck on load.
            numKeyboards.InnerText = 2u.ToString();

            root.AppendChild(numKeyboards);

            // プレイヤー数分繰り返し
            var players = doc.CreateElement(XmlConvert.EncodeLocalName(StringLookup.Lookup(1458758768)));
            // Every Rewired player is saved, including the two that the load loop skips by name.
            IList<Rewired.Player> playersList = ReInput.players.AllPlayers;
            int length = playersList.Count; // プレイヤー数を取得
            for (int playerIndex = 0; playerIndex < length; playerIndex++)
            {
                Rewired.Player player = playersList[playerIndex];
                var playerElement = doc.CreateElement(XmlConvert.EncodeLocalName(StringLookup.Lookup(1458758766)));
                string playerInternalName = CreatePlayerName(player);

                var playerNode = doc.CreateElement(XmlConvert.EncodeLocalName(StringLookup.Lookup(1458758749)));
                playerNode.InnerText = playerInternalName;
                // The name node must be the first child, because FindEntry matches entries on
                // FirstChild when loading.
                playerElement.AppendChild(playerNode);

                PlayerSaveData playerSaveData = player.GetSaveData(true);
                var controllers = doc.CreateElement(XmlConvert.EncodeLocalName(StringLookup.Lookup(1458758730)));

                foreach (ControllerMapSaveData controllerMapSaveData in playerSaveData.AllControllerMapSaveData)
                {
                    var name = doc.CreateElement(XmlConvert.EncodeLocalName(StringLookup.Lookup(1458759601)));
                    // This name must equal what the other CreateControllerMapName overload builds
                    // at load time from live controller data, or the entry is never found.
                    string mapName = CreateControllerMapName(player, controllerMapSaveData);
                    string xmlMapData = controllerMapSaveData.map.ToXmlString();

                    AppendNameAndData(doc, name, mapName, xmlMapData);

                    controllers.AppendChild(name);
                }

                playerElement.AppendChild(controllers);
                players.AppendChild(playerElement);
            }

            root.AppendChild(players);

            var joysticks = doc.CreateElement(XmlConvert.EncodeLocalName(StringLookup.Lookup(1458759589)));
            // Calibration is saved for every joystick Rewired currently reports, independent of
            // player.
            foreach (Joystick joystick in ReInput.controllers.Joysticks)
            {
                var name = doc.CreateElement(XmlConvert.EncodeLocalName(StringLookup.Lookup(1458759573)));
                JoystickCalibrationMapSaveData saveData = joystick.GetCalibrationMapSaveData();
                string controllerMapName = CreateCalibrationMapName(saveData);
                string mapData = saveData.map.ToXmlString();

                AppendNameAndData(doc, name, controllerMapName, mapData);

                joysticks.AppendChild(name);
            }
            root.AppendChild(joysticks);

            // The root is attached last, once it is complete; an XmlDocument holds one root
            // element.
            doc.AppendChild(root);

            return doc;
        }
        catch (Exception ex)
        {
            // Any exception while building is logged, and Save then writes nothing.
            Utility.Console.LogException(ex);
            return null;
        }
    }

    private static void AppendNameAndData(XmlDocument doc, XmlNode namenode, string internalName, string datanode)
    {
        // Name node first, data node second: FindEntry matches the name as FirstChild, and
        // ReadFromXml finds the data node by its element name.
        XmlNode node = doc.CreateElement(XmlConvert.EncodeLocalName(StringLookup.Lookup(1458759554)));
        node.InnerText = internalName;
        namenode.AppendChild(node);
        node = doc.CreateElement(XmlConvert.EncodeLocalName(StringLookup.Lookup(1458759676)));
        node.InnerText = datanode;
        namenode.AppendChild(node);
    }

    // PCのコントローラ設定をロード.
    private void LoadControlsFromXml(XmlDocument loadXmlDocument)
    {
        try
        {
            IList<Rewired.Player> allPlayers = ReInput.players.AllPlayers;

            // If the file lacks an expected node, a later call hits null inside the try, which
            // logs and stops. Players handled before that point keep their merged maps.
            XmlNode root = loadXmlDocument.SelectSingleNode(XmlConvert.EncodeLocalName(StringLookup.Lookup(1458758665)));

            loadedNumKeyboards = 0;

            XmlNode numKeyboards = root.SelectSingleNode(XmlConvert.EncodeLocalName(StringLookup.Lookup(1458758658)));
            if (numKeyboards != null)
            {
                // TryParse leaves 0 on unreadable text, so text such as abc gives 0.
                uint.TryParse(numKeyboards.InnerText, out loadedNumKeyboards);
            }

            defaultMapCheck = new DefaultMapCheck(this, 2u, loadedNumKeyboards);
            XmlNode players = root.SelectSingleNode(XmlConvert.EncodeLocalName(StringLookup.Lookup(1458758768)));
            int length = allPlayers.Count; // プレイヤー数
            for (int playerIndex = 0; playerIndex < length; playerIndex++)
            {
                Rewired.Player player = allPlayers[playerIndex];

                // These two names are skipped; the second is the same key that
                // SetDefaultControllerMaps uses to fetch its holding player.
                if (player.name == StringLookup.Lookup(1458755814) ||
                    player.name == StringLookup.Lookup(1458759656)
                    )
                {
                    continue;
                }

                string playerInternalName = CreatePlayerName(player);

                XmlNode playerNode = FindEntry(players, StringLookup.Lookup(1458758766), playerInternalName);

                if (playerNode == null)
                {
                    // A player with no saved entry keeps its current maps.
                    continue;
                }

                XmlNode controllers = playerNode.SelectSingleNode(XmlConvert.EncodeLocalName(StringLookup.Lookup(1458758730)));
                // Map XML for the keyboard, the mouse and each joystick is all gathered before any
                // merging starts.
                List<string> keyboardMapNames = CreateXmlMapSources(player, true, ControllerType.Keyboard, ReInput.controllers.Keyboard, controllers);
                List<string> mouseMapNames = CreateXmlMapSources(player, true, ControllerType.Mouse, ReInput.controllers.Mouse, controllers);
                var joystickMapNamesList = new List<List<string>>();

                foreach (Joystick joystick in player.controllers.Joysticks)
                {
                    List<string> joystickMapNames = CreateXmlMapSources(player, true, ControllerType.Joystick, joystick, controllers);
                    joystickMapNamesList.Add(joystickMapNames);
                }

                // Keyboard and mouse use controller id 0, while joysticks use their own id.
                SetDefaultControllerMaps(player, 0, ControllerType.Keyboard, keyboardMapNames);

                int i = 0;
                foreach (Joystick joystick in player.controllers.Joysticks)
                {
                    // Lists are matched by position i, so this relies on
                    // player.controllers.Joysticks enumerating in the same order as in the
                    // gathering loop above.
                    SetDefaultControllerMaps(player, joystick.id, ControllerType.Joystick, joystickMapNamesList[i]);
                    i++;
                }

                SetDefaultControllerMaps(player, 0, ControllerType.Mouse, mouseMapNames);
            }

            XmlNode joysticks = root.SelectSingleNode(XmlConvert.EncodeLocalName(StringLookup.Lookup(1458759589)));

            // Calibration is loaded for every connected joystick, not per player; a joystick with
            // no saved entry gets an empty string from ReadFromXml.
            foreach (Joystick joystick in ReInput.controllers.Joysticks)
            {
                string controllerMapName = CreateCalibrationMapName(joystick);
                string stringMap = ReadFromXml(joysticks, StringLookup.Lookup(1458759573), controllerMapName);
                joystick.ImportCalibrationMapFromXmlString(stringMap);
            }
        }
        catch (Exception ex)
        {
            Utility.Console.LogException(ex);
        }
    }

    /// <summary>
    /// Merges saved bindings into the player's maps for one controller. It tells defaultMapCheck
    /// first, clears the holder's maps of this type so earlier controllers do not mix in, and loads
    /// the XML maps into the holder. Then it copies each loaded map's bindings into the player's
    /// first map of the same category. Loaded maps whose category the player lacks are dropped.
    /// Emptying the holder at the end leaves nothing for the next call.
    /// </summary>
    private void SetDefaultControllerMaps(Rewired.Player player, int controllerId, ControllerType controllerType, List<string> customControlDataNames)
    {
        Rewired.Player loadPlayer = ReInput.players.GetPlayer(StringLookup.Lookup(1458759656));
        defaultMapCheck.AddDefault(player, controllerId, controllerType);

        loadPlayer.controllers.maps.ClearMaps(controllerType, true);
        loadPlayer.controllers.maps.AddMapsFromXml(controllerType, controllerId, customControlDataNames);

        IEnumerable<ControllerMap> controllerMaps =
            loadPlayer.controllers.maps.GetMaps(controllerType, controllerId);

        foreach (ControllerMap loadedMap in controllerMaps)
        {
            ControllerMap defaultMap =
                player.controllers.maps.GetFirstMapInCategory(controllerType, controllerId, loadedMap.categoryId);

            if (defaultMap != null)
            {
                ActionElementMap[] actionElementMaps = loadedMap.GetElementMaps();
                if (actionElementMaps != null)
                {
                    foreach (ActionElementMap aem in actionElementMaps)
                    {
                        InputAction action = ReInput.mapping.GetAction(aem.actionId);
                        // Actions missing from Rewired's mapping or not user-assignable keep their
                        // current binding.
                        if (action == null || !action.userAssignable)
                        {
                            continue;
                        }

                        ImportElementMap(controllerId, controllerType, defaultMap, aem);
                    }
                }
            }
        }
        defaultMapCheck.SetDefaultIsEnabled(controllerId, controllerType);
        loadPlayer.controllers.maps.ClearAllMaps(true);
    }

    /// <summary>
    /// Points the saved binding at defaultMap, removes that map's bindings for the same action and
    /// direction, clears conflicting assignments, then writes the binding. For example, if Jump is
    /// bound to Space and the saved binding puts Jump on J with the same axis contribution, Space
    /// is deleted first, so Jump ends up on J only.
    /// </summary>
    public void ImportElementMap(int controllerId, ControllerType controllerType, ControllerMap defaultMap, ActionElementMap aem)
    {
        var elementAssignmentConflictCheck =
            new ElementAssignmentConflictCheck(0,
            controllerType,
            controllerId,
            defaultMap.id,
            aem.elementType,
            aem.elementIdentifierId,
            aem.axisRange,
            aem.keyCode,
            aem.modifierKeyFlags,
            aem.actionId,
            aem.axisContribution,
            aem.invert
            );

        DeleteSameAction(aem, defaultMap);
        RemoveConflict(elementAssignmentConflictCheck);

        defaultMap.ReplaceOrCreateElementMap(elementAssignmentConflictCheck.ToElementAssignment());
    }

    /// <summary>
    /// Same steps as ImportElementMap, except that aem's key code is replaced by keyCode.
    /// </summary>
    public void ReplaceElementMapWithKey(int controllerId, ControllerType controllerType, ControllerMap defaultMap, ActionElementMap aem, KeyCode keyCode)
    {
        var elementAssignmentConflictCheck =
            new ElementAssignmentConflictCheck(0,
            controllerType,
            controllerId,
            defaultMap.id,
            aem.elementType,
            aem.elementIdentifierId,
            aem.axisRange,
            keyCode,
            aem.modifierKeyFlags,
            aem.actionId,
            aem.axisContribution,
            aem.invert
            );

        DeleteSameAction(aem, defaultMap);
        RemoveConflict(elementAssignmentConflictCheck);

        defaultMap.ReplaceOrCreateElementMap(elementAssignmentConflictCheck.ToElementAssignment());
    }

    private void DeleteSameAction(ActionElementMap newElementMap, ControllerMap controllerMap)
    {
        ActionElementMap[] sameActionElementMap = controllerMap.GetElementMapsWithAction(newElementMap.actionId);
        if (sameActionElementMap != null)
        {
            foreach (ActionElementMap conflictElementMap in sameActionElementMap)
            {
                // Only bindings with the same axisContribution are deleted, so an axis action
                // keeps its binding for the other direction.
                if (conflictElementMap.axisContribution == newElementMap.axisContribution)
                {
                    controllerMap.DeleteElementMap(conflictElementMap.id);
                }
            }
        }
    }

    private void RemoveConflict(ElementAssignmentConflictCheck elementAssignmentConflictCheck)
    {
        // Conflicting assignments are removed only when a conflict is reported.
        if (ReInput.controllers.conflictChecking.DoesElementAssignmentConflict(elementAssignmentConflictCheck, true, false))
        {
            ReInput.controllers.conflictChecking.RemoveElementAssignmentConflicts(elementAssignmentConflictCheck, true, false);
        }
    }

    /// <summary>
    /// Returns the data text of the entry whose name matches, or an empty string when none matches;
    /// CreateXmlMapSources treats empty as not saved.
    /// </summary>
    private static string ReadFromXml(XmlNode parentNode, string attributeName, string attributeValue)
    {
        XmlNode readItem = FindEntry(parentNode, attributeName, attributeValue);

        if (readItem == null)
        {
            return string.Empty;
        }

        XmlNode node = readItem.SelectSingleNode(XmlConvert.EncodeLocalName(StringLookup.Lookup(1458759676)));

        return node.InnerText;
    }

    /// <summary>
    /// The child element named elementName whose first child, its name (AppendNameAndData, the
    /// player's name node), holds value; element names are written encoded, as an XML name needs.
    /// </summary>
    private static XmlNode FindEntry(XmlNode parentNode, string elementName, string value)
    {
        foreach (XmlNode entry in parentNode.SelectNodes(XmlConvert.EncodeLocalName(elementName)))
        {
            if (entry.FirstChild != null && entry.FirstChild.InnerText == value)
                return entry;
        }
        return null;
    }

    /// <summary>
    /// Save-side map name, built from save data. Its pieces and their order must match the
    /// load-side overload below part for part.
    /// </summary>
    private string CreateControllerMapName(Rewired.Player player, ControllerMapSaveData controllerMapSaveData)
    {
        string ret = CreatePlayerName(player);

        ret += StringLookup.Lookup(1458759531);
        ret += StringLookup.Lookup(1458759497) + controllerMapSaveData.mapTypeString;
        ret += StringLookup.Lookup(1458759347) + controllerMapSaveData.map.categoryId +
               StringLookup.Lookup(1458759332) + controllerMapSaveData.map.layoutId;
        ret += StringLookup.Lookup(1458759319) + controllerMapSaveData.controllerHardwareIdentifier;

        // Joystick maps also carry the hardware type GUID, so joystick entries are told apart by
        // it as well.
        if (controllerMapSaveData.mapType == typeof(JoystickMap))
        {
            ret += StringLookup.Lookup(1458759408) +
                   ((JoystickMapSaveData)controllerMapSaveData).joystickHardwareTypeGuid.ToString();
        }

        return ret;
    }

    /// <summary>
    /// Save-side calibration name; it must match the Joystick overload below piece for piece.
    /// </summary>
    private string CreateCalibrationMapName(JoystickCalibrationMapSaveData saveData)
    {
        string ret = string.Empty;

        ret += StringLookup.Lookup(1458759399);
        ret += StringLookup.Lookup(1458759364) + saveData.controllerType.ToString();
        ret += StringLookup.Lookup(1458759319) + saveData.hardwareIdentifier;
        ret += StringLookup.Lookup(1458759408) + saveData.joystickHardwareTypeGuid.ToString();

        return ret;
    }

    /// <summary>
    /// Load-side map name, built from the live controller; keep it in step with the save-side
    /// overload, including the joystick-only suffix.
    /// </summary>
    private string CreateControllerMapName(Rewired.Player player, ControllerType controllerType, int categoryId, int layoutId, Rewired.Controller controller)
    {
        string ret = CreatePlayerName(player);

        ret += StringLookup.Lookup(1458759531);
        ret += StringLookup.Lookup(1458759497) + controller.mapTypeString;
        ret += StringLookup.Lookup(1458759347) + categoryId +
               StringLookup.Lookup(1458759332) + layoutId;
        ret += StringLookup.Lookup(1458759319) + controller.hardwareIdentifier;

        if (controllerType == ControllerType.Joystick)
        {
            var joystick = (Joystick)controller;
            ret += StringLookup.Lookup(1458759408) + joystick.hardwareTypeGuid.ToString();
        }

        return ret;
    }

    /// <summary>
    /// Load-side calibration name, built from the live joystick's type, hardware identifier and
    /// type GUID.
    /// </summary>
    private string CreateCalibrationMapName(Joystick joystick)
    {
        string ret = string.Empty;

        ret += StringLookup.Lookup(1458759399);
        ret += StringLookup.Lookup(1458759364) + joystick.type.ToString();
        ret += StringLookup.Lookup(1458759319) + joystick.hardwareIdentifier;
        ret += StringLookup.Lookup(1458759408) + joystick.hardwareTypeGuid.ToString();

        return ret;
    }

    /// <summary>
    /// Tries every category and layout pair for the controller type, so 2 user-assignable
    /// categories and 3 layouts give 6 lookups. It returns the saved XML for each pair that has an
    /// entry. Despite its name, mapName holds the map's XML text, which AddMapsFromXml consumes.
    /// With playerOnly true, categories that are not user-assignable are skipped.
    /// </summary>
    private List<string> CreateXmlMapSources(Rewired.Player player, bool playerOnly, ControllerType controllerType, Rewired.Controller controller, XmlNode controllers)
    {
        List<string> ret = new List<string>();

        IList<InputMapCategory> imcs = ReInput.mapping.MapCategories;
        int length = imcs.Count; // imcs数
        for (int i = 0; i < length; i++)
        {
            InputMapCategory imc = imcs[i];

            if (playerOnly && !imc.userAssignable)
            {
                continue;
            }

            IList<InputLayout> ils = ReInput.mapping.MapLayouts(controllerType);
            int length2 = ils.Count; // ils数
            for (int j = 0; j < length2; j++)
            {
                InputLayout il = ils[j];
                string internalName = CreateControllerMapName(player, controllerType, imc.id, il.id, controller);

                string mapName = ReadFromXml(controllers, StringLookup.Lookup(1458759601), internalName);
                if (mapName == string.Empty)
                {
                    continue;
                }

                ret.Add(mapName);
            }
        }

        return ret;
    }

    private string CreatePlayerName(Rewired.Player player)
    {
        // The shared prefix puts player entries and map names in one naming scheme, used by both
        // save and load.
        return StringLookup.Lookup(1458759213) + player.name;
    }
}
