// Stand-in for Rewired's controller maps: which elements of a controller drive which actions, with their XML form for saving.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace Rewired
{
    public sealed class ActionElementMap
    {
        static int lastId;

        public readonly int id = ++lastId;
        public int actionId;
        public ControllerElementType elementType;
        public int elementIdentifierId;
        public AxisRange axisRange;
        public KeyCode keyCode;
        public ModifierKeyFlags modifierKeyFlags;
        public Pole axisContribution;
        public bool invert;
        public ControllerMap controllerMap;

        public KeyboardKeyCode keyboardKeyCode
        {
            get { return (KeyboardKeyCode)(int)keyCode; }
        }

        public string elementIdentifierName
        {
            get
            {
                if (controllerMap.controllerType == ControllerType.Keyboard)
                    return keyCode.ToString();
                Controller controller = ReInput.controllers.Get(controllerMap.controllerType, controllerMap.controllerId);
                ControllerElementIdentifier element = controller == null ? null : controller.Element(elementIdentifierId);
                return element == null ? string.Empty : element.name;
            }
        }

        internal bool SharesElementWith(ControllerElementType otherType, int otherElementId, AxisRange otherRange, KeyCode otherKey)
        {
            if (controllerMap.controllerType == ControllerType.Keyboard)
                return keyCode == otherKey;
            if (elementIdentifierId != otherElementId)
                return false;
            return axisRange == AxisRange.Full || otherRange == AxisRange.Full || axisRange == otherRange;
        }

        // What the element gives the action: its value, turned by the half it covers and the pole it pushes.
        internal float Value(Controller controller)
        {
            float value = controller.Value(this);
            if (elementType == ControllerElementType.Axis)
            {
                if (axisRange == AxisRange.Positive)
                    value = Math.Max(value, 0f);
                else if (axisRange == AxisRange.Negative)
                    value = -Math.Min(value, 0f);
            }
            if (invert)
                value = -value;
            return axisContribution == Pole.Negative ? -value : value;
        }
    }

    public struct ElementAssignment
    {
        public ControllerElementType elementType;
        public int elementIdentifierId;
        public AxisRange axisRange;
        public KeyCode keyboardKey;
        public ModifierKeyFlags modifierKeyFlags;
        public int actionId;
        public Pole axisContribution;
        public bool invert;
    }

    public sealed class ElementAssignmentConflictCheck
    {
        public int playerId;
        public ControllerType controllerType;
        public int controllerId;
        public int controllerMapId;
        public ControllerElementType elementType;
        public int elementIdentifierId;
        public AxisRange axisRange;
        public KeyCode keyboardKey;
        public ModifierKeyFlags modifierKeyFlags;
        public int actionId;
        public Pole axisContribution;
        public bool invert;

        public ElementAssignmentConflictCheck(int playerId, ControllerType controllerType, int controllerId, int controllerMapId, ControllerElementType elementType, int elementIdentifierId, AxisRange axisRange, KeyCode keyboardKey, ModifierKeyFlags modifierKeyFlags, int actionId, Pole axisContribution, bool invert)
        {
            this.playerId = playerId;
            this.controllerType = controllerType;
            this.controllerId = controllerId;
            this.controllerMapId = controllerMapId;
            this.elementType = elementType;
            this.elementIdentifierId = elementIdentifierId;
            this.axisRange = axisRange;
            this.keyboardKey = keyboardKey;
            this.modifierKeyFlags = modifierKeyFlags;
            this.actionId = actionId;
            this.axisContribution = axisContribution;
            this.invert = invert;
        }

        public ElementAssignment ToElementAssignment()
        {
            return new ElementAssignment
            {
                elementType = elementType, elementIdentifierId = elementIdentifierId, axisRange = axisRange, keyboardKey = keyboardKey,
                modifierKeyFlags = modifierKeyFlags, actionId = actionId, axisContribution = axisContribution, invert = invert
            };
        }
    }

    public class ControllerMap
    {
        static int lastId;

        readonly List<ActionElementMap> elements = new List<ActionElementMap>();

        public readonly int id = ++lastId;
        public int categoryId;
        public int layoutId;
        public int controllerId;
        public bool enabled = true;

        public ControllerType controllerType
        {
            get { return this is MouseMap ? ControllerType.Mouse : this is JoystickMap ? ControllerType.Joystick : ControllerType.Keyboard; }
        }

        internal static ControllerMap Create(ControllerType type)
        {
            switch (type)
            {
                case ControllerType.Keyboard: return new KeyboardMap();
                case ControllerType.Mouse: return new MouseMap();
                default: return new JoystickMap();
            }
        }

        public ActionElementMap[] GetElementMaps()
        {
            return elements.ToArray();
        }

        public ActionElementMap[] GetElementMapsWithAction(int actionId)
        {
            return elements.Where(e => e.actionId == actionId).ToArray();
        }

        public bool DeleteElementMap(int elementMapId)
        {
            return elements.RemoveAll(e => e.id == elementMapId) > 0;
        }

        // Rebinds the action's element map for the same pole when there is one, else adds a new one.
        public bool ReplaceOrCreateElementMap(ElementAssignment assignment)
        {
            // Rewired's ElementAssignment also carries an elementMapId that picks the map to
            // replace. This stub has no such field, so it matches by action and axis contribution
            // instead.
            ActionElementMap element = elements.FirstOrDefault(e => e.actionId == assignment.actionId && e.axisContribution == assignment.axisContribution);
            if (element == null)
            {
                element = new ActionElementMap { controllerMap = this };
                elements.Add(element);
            }
            element.actionId = assignment.actionId;
            element.elementType = assignment.elementType;
            element.elementIdentifierId = controllerType == ControllerType.Keyboard ? (int)assignment.keyboardKey : assignment.elementIdentifierId;
            element.axisRange = assignment.axisRange;
            element.keyCode = assignment.keyboardKey;
            element.modifierKeyFlags = assignment.modifierKeyFlags;
            element.axisContribution = assignment.axisContribution;
            element.invert = assignment.invert;
            return true;
        }

        public string ToXmlString()
        {
            XElement map = new XElement("map", new XAttribute("controllerType", controllerType), new XAttribute("categoryId", categoryId), new XAttribute("layoutId", layoutId));
            foreach (ActionElementMap e in elements)
                map.Add(new XElement("element", new XAttribute("actionId", e.actionId), new XAttribute("elementType", e.elementType),
                    new XAttribute("elementIdentifierId", e.elementIdentifierId), new XAttribute("axisRange", e.axisRange), new XAttribute("keyCode", e.keyCode),
                    new XAttribute("modifierKeyFlags", e.modifierKeyFlags), new XAttribute("axisContribution", e.axisContribution), new XAttribute("invert", e.invert)));
            return map.ToString(SaveOptions.DisableFormatting);
        }

        internal static ControllerMap FromXmlString(string xml, int controllerId)
        {
            XElement map = XElement.Parse(xml);
            ControllerMap result = Create(Parse<ControllerType>(map, "controllerType"));
            result.controllerId = controllerId;
            result.categoryId = (int)map.Attribute("categoryId");
            result.layoutId = (int)map.Attribute("layoutId");
            foreach (XElement e in map.Elements("element"))
                result.ReplaceOrCreateElementMap(new ElementAssignment
                {
                    actionId = (int)e.Attribute("actionId"), elementType = Parse<ControllerElementType>(e, "elementType"),
                    elementIdentifierId = (int)e.Attribute("elementIdentifierId"), axisRange = Parse<AxisRange>(e, "axisRange"),
                    keyboardKey = Parse<KeyCode>(e, "keyCode"), modifierKeyFlags = Parse<ModifierKeyFlags>(e, "modifierKeyFlags"),
                    axisContribution = Parse<Pole>(e, "axisContribution"), invert = (bool)e.Attribute("invert")
                });
            return result;
        }

        internal ControllerMap Clone(int newControllerId)
        {
            return FromXmlString(ToXmlString(), newControllerId);
        }

        static T Parse<T>(XElement element, string attribute) where T : struct
        {
            return (T)Enum.Parse(typeof(T), (string)element.Attribute(attribute));
        }
    }

    public sealed class KeyboardMap : ControllerMap
    {
    }

    public sealed class MouseMap : ControllerMap
    {
    }

    public sealed class JoystickMap : ControllerMap
    {
    }

    public class ControllerMapSaveData
    {
        public ControllerMap map;
        public string controllerHardwareIdentifier;

        public Type mapType
        {
            get { return map.GetType(); }
        }

        public string mapTypeString
        {
            get { return map.controllerType + "Map"; }
        }
    }

    public sealed class JoystickMapSaveData : ControllerMapSaveData
    {
        public Guid joystickHardwareTypeGuid;
    }

    public sealed class PlayerSaveData
    {
        public IEnumerable<ControllerMapSaveData> AllControllerMapSaveData;
    }
}
