// Stand-in for NGUI's UIAnchor, UITable, UIGrid, UIScrollView and UIDragScrollView: layout and scrolling helpers; nothing is laid out or scrolled here.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;
}

public class UITable : MonoBehaviour
{
    public bool repositionNow;

    public void Reposition()
    {
        repositionNow = false;
    }
}

public class UIGrid : MonoBehaviour
{
    public void Reposition()
    {
    }
}

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition()
    {
    }
}

public class UIDragScrollView : MonoBehaviour
{
}
