// Stand-in for NGUI's UIAnchor, UITable and UIDragScrollView: layout and dragging helpers; nothing is laid out here.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;
}

public class UITable : MonoBehaviour
{
    public bool repositionNow;
}

public class UIDragScrollView : MonoBehaviour
{
}
