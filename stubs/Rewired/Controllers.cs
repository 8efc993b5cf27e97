// Stand-in for Rewired's controllers: the keyboard and mouse read the engine's Input; a joystick type exists but none is ever connected here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public sealed class ControllerElementIdentifier
    {
        public int id;
        public string name;
        public ControllerElementType elementType;
    }

    public abstract class Controller
    {
        public int id;
        public ControllerType type;
        public string hardwareIdentifier;
        public IList<ControllerElementIdentifier> ElementIdentifiers = new List<ControllerElementIdentifier>();
        public IList<ControllerElementIdentifier> AxisElementIdentifiers = new List<ControllerElementIdentifier>();

        public string mapTypeString
        {
            get { return type + "Map"; }
        }

        internal ControllerElementIdentifier Element(int elementIdentifierId)
        {
            foreach (ControllerElementIdentifier element in ElementIdentifiers)
                if (element.id == elementIdentifierId)
                    return element;
            return null;
        }

        // The element's value: a button gives 0 or 1, an axis -1 to 1.
        internal abstract float Value(ActionElementMap element);

        internal abstract bool Down(ActionElementMap element);

        internal abstract bool Up(ActionElementMap element);
    }

    public sealed class Keyboard : Controller
    {
        public Keyboard()
        {
            type = ControllerType.Keyboard;
            hardwareIdentifier = "Keyboard";
            foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
                if (key != KeyCode.None && key < KeyCode.Mouse0)
                    ElementIdentifiers.Add(new ControllerElementIdentifier { id = (int)key, name = key.ToString(), elementType = ControllerElementType.Button });
        }

        public bool GetKey(KeyCode keyCode)
        {
            return Input.GetKey(keyCode);
        }

        internal override float Value(ActionElementMap element)
        {
            return Input.GetKey(element.keyCode) ? 1f : 0f;
        }

        internal override bool Down(ActionElementMap element)
        {
            return Input.GetKeyDown(element.keyCode);
        }

        internal override bool Up(ActionElementMap element)
        {
            return Input.GetKeyUp(element.keyCode);
        }
    }

    public sealed class Mouse : Controller
    {
        static readonly string[] AxisNames = { "Mouse X", "Mouse Y", "Mouse ScrollWheel" };
        const int ButtonCount = 3;

        public Mouse()
        {
            type = ControllerType.Mouse;
            hardwareIdentifier = "Mouse";
            for (int i = 0; i < AxisNames.Length; i++)
            {
                ControllerElementIdentifier axis = new ControllerElementIdentifier { id = i, name = AxisNames[i], elementType = ControllerElementType.Axis };
                ElementIdentifiers.Add(axis);
                AxisElementIdentifiers.Add(axis);
            }
            for (int i = 0; i < ButtonCount; i++)
                ElementIdentifiers.Add(new ControllerElementIdentifier { id = AxisNames.Length + i, name = "Mouse Button " + i, elementType = ControllerElementType.Button });
        }

        internal override float Value(ActionElementMap element)
        {
            if (element.elementIdentifierId < AxisNames.Length)
                return Input.GetAxis(AxisNames[element.elementIdentifierId]);
            return Input.GetMouseButton(element.elementIdentifierId - AxisNames.Length) ? 1f : 0f;
        }

        internal override bool Down(ActionElementMap element)
        {
            return element.elementIdentifierId >= AxisNames.Length && Input.GetMouseButtonDown(element.elementIdentifierId - AxisNames.Length);
        }

        internal override bool Up(ActionElementMap element)
        {
            return element.elementIdentifierId >= AxisNames.Length && Input.GetMouseButtonUp(element.elementIdentifierId - AxisNames.Length);
        }
    }

    public sealed class Joystick : Controller
    {
        public Guid hardwareTypeGuid;

        public Joystick()
        {
            type = ControllerType.Joystick;
        }

        public JoystickCalibrationMapSaveData GetCalibrationMapSaveData()
        {
            return new JoystickCalibrationMapSaveData { controllerType = type, hardwareIdentifier = hardwareIdentifier, joystickHardwareTypeGuid = hardwareTypeGuid, map = new CalibrationMap() };
        }

        /// <summary>
        /// The body is empty, so the XML is ignored. Rewired applies the calibration it describes
        /// to the joystick.
        /// </summary>
        public void ImportCalibrationMapFromXmlString(string xmlString)
        {
        }

        /// <summary>
        /// This always returns 0, and Down and Up always return false. A Rewired joystick reports
        /// the state of its hardware element.
        /// </summary>
        internal override float Value(ActionElementMap element)
        {
            return 0f;
        }

        internal override bool Down(ActionElementMap element)
        {
            return false;
        }

        internal override bool Up(ActionElementMap element)
        {
            return false;
        }
    }

    public sealed class CalibrationMap
    {
        public string ToXmlString()
        {
            // This always gives the same empty element, whatever the joystick's calibration.
            return "<calibration />";
        }
    }

    public sealed class JoystickCalibrationMapSaveData
    {
        public ControllerType controllerType;
        public string hardwareIdentifier;
        public Guid joystickHardwareTypeGuid;
        public CalibrationMap map;
    }
}
