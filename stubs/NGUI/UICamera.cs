// Stand-in for NGUI's UICamera: the UI's event source. The start sends clicks and other events to an object with Notify.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public GameObject current;
    }

    static readonly List<UICamera> list = new List<UICamera>();
    static GameObject selection;

    // The touch of the event being sent; the mouse's left button (-1) for a click.
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -1;
    // Where the event's ray met the object.
    public static RaycastHit lastHit;
    public static Camera currentCamera;
    public static GameObject hoveredObject;
    // Receives the events that hit nothing.
    public static GameObject fallThrough;

    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera camera in list)
            {
                Camera found = camera.GetComponent<Camera>();
                if (found != null)
                    return found;
            }
            return Camera.main;
        }
    }

    // The object with the input focus; a change tells the old and the new one with OnSelect.
    public static GameObject selectedObject
    {
        get { return selection; }
        set
        {
            if (selection == value)
                return;
            GameObject previous = selection;
            selection = value;
            if (previous != null)
                Notify(previous, "OnSelect", false);
            if (value != null)
                Notify(value, "OnSelect", true);
        }
    }

    // True while a text field has the focus.
    public static bool inputHasFocus
    {
        get { return selection != null && selection.activeInHierarchy && selection.GetComponent<UIInput>() != null; }
    }

    // Sends the event (OnClick, OnPress, OnHover, OnSelect...) to the object as the UI's raycast would, the mouse at its position.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy)
            return;
        currentTouch = new MouseOrTouch { pos = Input.mousePosition, current = go };
        currentTouchID = -1;
        lastHit = new RaycastHit { point = go.transform.position };
        currentCamera = mainCamera;
        if (funcName == "OnClick" || funcName == "OnPress")
            hoveredObject = go;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
