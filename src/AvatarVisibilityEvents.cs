using System;
using UnityEngine;

/// <summary>
/// Hands on the two scene objects that the avatar visibility toggles: the one restored to its
/// earlier state and the one always shown again.
/// </summary>
internal sealed class AvatarVisibilityEvents
{
    private Action<GameObject, GameObject> objectsRegistered = delegate { };

    public void AddObjectsRegisteredListener(Action<GameObject, GameObject> listener)
    {
        objectsRegistered += listener;
    }

    public void RegisterObjects(GameObject toggledObject, GameObject hiddenObject)
    {
        objectsRegistered(toggledObject, hiddenObject);
    }
}
