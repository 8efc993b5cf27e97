// Stand-in for Rewired's Player: reads its actions from the elements its controller maps bind to them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public sealed class Player
    {
        public readonly int id;
        public readonly string name;
        public readonly ControllerHelper controllers;

        // The maps a player starts with, which LoadDefaultMaps restores.
        public Player(int id, string name, params ControllerMap[] defaultMaps)
        {
            this.id = id;
            this.name = name;
            controllers = new ControllerHelper(defaultMaps);
            foreach (ControllerType type in Enum.GetValues(typeof(ControllerType)))
                controllers.maps.LoadDefaultMaps(type);
        }

        public float GetAxis(string actionName)
        {
            InputAction action = ReInput.mapping.GetAction(actionName);
            return action == null ? 0f : GetAxis(action.id);
        }

        public float GetAxis(int actionId)
        {
            float sum = 0f;
            foreach (KeyValuePair<ActionElementMap, Controller> bound in Bound(actionId))
                sum += bound.Key.Value(bound.Value);
            return Math.Max(-1f, Math.Min(1f, sum));
        }

        public bool GetButton(string actionName)
        {
            InputAction action = ReInput.mapping.GetAction(actionName);
            return action != null && GetButton(action.id);
        }

        public bool GetButton(int actionId)
        {
            return Bound(actionId).Any(b => b.Key.Value(b.Value) != 0f);
        }

        public bool GetButtonDown(string actionName)
        {
            InputAction action = ReInput.mapping.GetAction(actionName);
            return action != null && GetButtonDown(action.id);
        }

        public bool GetButtonDown(int actionId)
        {
            return Bound(actionId).Any(b => b.Value.Down(b.Key));
        }

        public bool GetButtonUp(string actionName)
        {
            InputAction action = ReInput.mapping.GetAction(actionName);
            return action != null && GetButtonUp(action.id);
        }

        public bool GetButtonUp(int actionId)
        {
            return Bound(actionId).Any(b => b.Value.Up(b.Key));
        }

        public PlayerSaveData GetSaveData(bool userAssignableMapsOnly)
        {
            List<ControllerMapSaveData> saved = new List<ControllerMapSaveData>();
            foreach (ControllerMap map in controllers.maps.AllMaps)
            {
                InputMapCategory category = ReInput.mapping.GetMapCategory(map.categoryId);
                if (userAssignableMapsOnly && category != null && !category.userAssignable)
                    continue;
                Controller controller = ReInput.controllers.Get(map.controllerType, map.controllerId);
                ControllerMapSaveData data = controller is Joystick ? new JoystickMapSaveData { joystickHardwareTypeGuid = ((Joystick)controller).hardwareTypeGuid } : new ControllerMapSaveData();
                data.map = map;
                data.controllerHardwareIdentifier = controller == null ? string.Empty : controller.hardwareIdentifier;
                saved.Add(data);
            }
            return new PlayerSaveData { AllControllerMapSaveData = saved };
        }

        IEnumerable<KeyValuePair<ActionElementMap, Controller>> Bound(int actionId)
        {
            foreach (ControllerMap map in controllers.maps.AllMaps)
            {
                if (!map.enabled)
                    continue;
                Controller controller = ReInput.controllers.Get(map.controllerType, map.controllerId);
                if (controller == null)
                    continue;
                foreach (ActionElementMap element in map.GetElementMapsWithAction(actionId))
                    yield return new KeyValuePair<ActionElementMap, Controller>(element, controller);
            }
        }

        public sealed class ControllerHelper
        {
            public readonly MapHelper maps;

            internal ControllerHelper(ControllerMap[] defaultMaps)
            {
                maps = new MapHelper(defaultMaps);
            }

            public Keyboard Keyboard
            {
                get { return ReInput.controllers.Keyboard; }
            }

            public Mouse Mouse
            {
                get { return ReInput.controllers.Mouse; }
            }

            /// <summary>
            /// Gives every joystick ReInput.controllers lists, where Rewired's Player gives only
            /// the joysticks assigned to this player.
            /// </summary>
            public IList<Joystick> Joysticks
            {
                get { return ReInput.controllers.Joysticks; }
            }
        }

        public sealed class MapHelper
        {
            readonly ControllerMap[] defaultMaps;
            readonly List<ControllerMap> maps = new List<ControllerMap>();

            internal MapHelper(ControllerMap[] defaultMaps)
            {
                this.defaultMaps = defaultMaps;
            }

            internal IEnumerable<ControllerMap> AllMaps
            {
                get { return maps; }
            }

            public IEnumerable<ControllerMap> GetMaps(ControllerType controllerType, int controllerId)
            {
                return maps.Where(m => m.controllerType == controllerType && m.controllerId == controllerId).ToList();
            }

            public ControllerMap GetFirstMapInCategory(ControllerType controllerType, int controllerId, int categoryId)
            {
                return maps.FirstOrDefault(m => m.controllerType == controllerType && m.controllerId == controllerId && m.categoryId == categoryId);
            }

            public ControllerMap GetFirstMapInCategory(ControllerType controllerType, int controllerId, string categoryName)
            {
                InputMapCategory category = ReInput.mapping.GetMapCategory(categoryName);
                return category == null ? null : GetFirstMapInCategory(controllerType, controllerId, category.id);
            }

            public IEnumerable<ActionElementMap> ElementMapsWithAction(string actionName, bool skipDisabledMaps)
            {
                InputAction action = ReInput.mapping.GetAction(actionName);
                if (action == null)
                    return Enumerable.Empty<ActionElementMap>();
                return maps.Where(m => !skipDisabledMaps || m.enabled).SelectMany(m => m.GetElementMapsWithAction(action.id)).ToList();
            }

            public ActionElementMap GetFirstButtonMapWithAction(string actionName, bool skipDisabledMaps)
            {
                return ElementMapsWithAction(actionName, skipDisabledMaps).FirstOrDefault(e => e.elementType == ControllerElementType.Button);
            }

            public void LoadDefaultMaps(ControllerType controllerType)
            {
                maps.RemoveAll(m => m.controllerType == controllerType);
                foreach (ControllerMap map in defaultMaps)
                    if (map.controllerType == controllerType)
                        maps.Add(map.Clone(map.controllerId));
            }

            public void AddMapsFromXml(ControllerType controllerType, int controllerId, List<string> xmlData)
            {
                foreach (string xml in xmlData)
                {
                    ControllerMap map = ControllerMap.FromXmlString(xml, controllerId);
                    if (map.controllerType == controllerType)
                        maps.Add(map);
                }
            }

            public void ClearMaps(ControllerType controllerType, bool userAssignableOnly)
            {
                maps.RemoveAll(m => m.controllerType == controllerType && (!userAssignableOnly || UserAssignable(m)));
            }

            public void ClearAllMaps(bool userAssignableOnly)
            {
                maps.RemoveAll(m => !userAssignableOnly || UserAssignable(m));
            }

            static bool UserAssignable(ControllerMap map)
            {
                InputMapCategory category = ReInput.mapping.GetMapCategory(map.categoryId);
                return category == null || category.userAssignable;
            }
        }
    }
}
