// Stand-in for NGUI's UIEventListener: a component that hands the events its object receives (a click) to delegates.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
            listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }
}
