// Stand-in for Rewired's ReInput: the players, the input configuration and the controllers (keyboard and mouse over the engine's Input; no joystick is ever connected here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();
        public static readonly MappingHelper mapping = new MappingHelper();
        public static readonly ControllerHelper controllers = new ControllerHelper();

        /// <summary>
        /// Never raised here, so a handler added to either event never runs.
        /// </summary>
        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        // The input configuration, which the plug-in's input manager loads with the first scene: InputConfiguration.xml
        // beside the program, with the action categories, the actions, player 0's default maps and the other players.
        static ReInput()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "InputConfiguration.xml");
            if (!File.Exists(path))
                return;
            XElement configuration = XElement.Load(path);
            foreach (XElement category in configuration.Elements("category"))
                mapping.ActionCategories.Add(new InputCategory { id = (int)category.Attribute("id"), name = (string)category.Attribute("name"), descriptiveName = (string)category.Attribute("name") });
            foreach (XElement action in configuration.Elements("action"))
                mapping.Actions.Add(new InputAction
                {
                    id = (int)action.Attribute("id"), name = (string)action.Attribute("name"), descriptiveName = (string)action.Attribute("name"),
                    categoryId = (int)action.Attribute("categoryId"), type = (InputActionType)Enum.Parse(typeof(InputActionType), (string)action.Attribute("type"))
                });
            players.AllPlayers[0] = new Player(0, "Player0", configuration.Elements("map").Select(map => ControllerMap.FromXmlString(map.ToString(), 0)).ToArray());
            foreach (XElement player in configuration.Elements("player"))
                players.AllPlayers.Add(new Player((int)player.Attribute("id"), (string)player.Attribute("name")));
        }

        public sealed class PlayerHelper
        {
            // Player 0 plays; the configuration may add more.
            public readonly IList<Player> AllPlayers = new List<Player> { new Player(0, "Player0") };

            public Player GetPlayer(int playerId)
            {
                return AllPlayers.FirstOrDefault(p => p.id == playerId);
            }

            public Player GetPlayer(string name)
            {
                return AllPlayers.FirstOrDefault(p => p.name == name);
            }
        }

        public sealed class MappingHelper
        {
            public readonly IList<InputAction> Actions = new List<InputAction>();
            public readonly IList<InputCategory> ActionCategories = new List<InputCategory>();
            public readonly IList<InputMapCategory> MapCategories = new List<InputMapCategory> { new InputMapCategory { id = 0, name = "Default", descriptiveName = "Default" } };
            readonly Dictionary<ControllerType, IList<InputLayout>> layouts = new Dictionary<ControllerType, IList<InputLayout>>();

            public InputAction GetAction(int actionId)
            {
                return Actions.FirstOrDefault(a => a.id == actionId);
            }

            public InputAction GetAction(string actionName)
            {
                return Actions.FirstOrDefault(a => a.name == actionName);
            }

            public IList<InputLayout> MapLayouts(ControllerType controllerType)
            {
                IList<InputLayout> list;
                if (!layouts.TryGetValue(controllerType, out list))
                    layouts[controllerType] = list = new List<InputLayout> { new InputLayout { id = 0, name = "Default" } };
                return list;
            }

            internal InputMapCategory GetMapCategory(string name)
            {
                return MapCategories.FirstOrDefault(c => c.name == name);
            }

            internal InputMapCategory GetMapCategory(int id)
            {
                return MapCategories.FirstOrDefault(c => c.id == id);
            }
        }

        public sealed class ControllerHelper
        {
            public readonly Keyboard Keyboard = new Keyboard();
            public readonly Mouse Mouse = new Mouse();
            public readonly IList<Joystick> Joysticks = new List<Joystick>();
            public readonly ConflictCheckingHelper conflictChecking = new ConflictCheckingHelper();

            internal Controller Get(ControllerType type, int id)
            {
                switch (type)
                {
                    case ControllerType.Keyboard: return Keyboard;
                    case ControllerType.Mouse: return Mouse;
                    default: return Joysticks.FirstOrDefault(j => j.id == id);
                }
            }
        }

        public sealed class ConflictCheckingHelper
        {
            // Another element map of the player's maps for the same controller that the assignment would share an element with.
            public bool DoesElementAssignmentConflict(ElementAssignmentConflictCheck conflictCheck, bool skipDisabledMaps, bool skipOtherPlayers)
            {
                // skipOtherPlayers is ignored: only the checking player's maps are searched, where
                // Rewired also searches other players' maps unless told to skip them.
                return Conflicts(conflictCheck, skipDisabledMaps).Any();
            }

            public void RemoveElementAssignmentConflicts(ElementAssignmentConflictCheck conflictCheck, bool skipDisabledMaps, bool skipOtherPlayers)
            {
                foreach (ActionElementMap conflict in Conflicts(conflictCheck, skipDisabledMaps).ToList())
                    conflict.controllerMap.DeleteElementMap(conflict.id);
            }

            static IEnumerable<ActionElementMap> Conflicts(ElementAssignmentConflictCheck check, bool skipDisabledMaps)
            {
                Player player = players.GetPlayer(check.playerId);
                if (player == null)
                    yield break;
                foreach (ControllerMap map in player.controllers.maps.GetMaps(check.controllerType, check.controllerId))
                {
                    if (skipDisabledMaps && !map.enabled)
                        continue;
                    foreach (ActionElementMap element in map.GetElementMaps())
                    {
                        bool same = map.id == check.controllerMapId && element.actionId == check.actionId && element.axisContribution == check.axisContribution;
                        if (!same && element.SharesElementWith(check.elementType, check.elementIdentifierId, check.axisRange, check.keyboardKey))
                            yield return element;
                    }
                }
            }
        }
    }
}
