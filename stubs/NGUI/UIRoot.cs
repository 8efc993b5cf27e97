// Stand-in for NGUI's UIRoot: the top of a UI hierarchy; Broadcast sends a message down every root.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    static readonly List<UIRoot> list = new List<UIRoot>();

    public static void Broadcast(string funcName)
    {
        foreach (UIRoot root in list.ToArray())
            if (root != null)
                root.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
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
