// Stand-in for Rewired's input definitions: actions, their categories, map categories and layouts, as the input configuration gives them.
namespace Rewired
{
    public class InputAction
    {
        public int id;
        public string name = string.Empty;
        public string descriptiveName = string.Empty;
        public string positiveDescriptiveName = string.Empty;
        public string negativeDescriptiveName = string.Empty;
        public int categoryId;
        public InputActionType type;
        public bool userAssignable = true;
    }

    public class InputCategory
    {
        public int id;
        public string name = string.Empty;
        public string descriptiveName = string.Empty;
        public bool userAssignable = true;
    }

    public class InputMapCategory : InputCategory
    {
    }

    public class InputLayout
    {
        public int id;
        public string name = string.Empty;
    }

    /// <summary>
    /// Empty here, where Rewired's version carries the id, type and name of the controller that
    /// connected or disconnected.
    /// </summary>
    public class ControllerStatusChangedEventArgs
    {
    }

    public struct ControllerPollingInfo
    {
        public bool success;
        public int controllerId;
        public ControllerType controllerType;
        public ControllerElementType elementType;
        public int elementIdentifierId;
        public Pole axisPole;
        public UnityEngine.KeyCode keyboardKey;
    }
}
