/*
 * Hides and restores the registered avatar views together with two optional scene objects. Callers
 * add hiders through the list this class returns, and the two objects arrive through an event
 * after injection. HideAvatars records the toggled object's active state so that ShowAvatars can
 * put it back. The hidden object is simply switched on again by ShowAvatars.
 */
using System.Collections.Generic;
using Mothership;
using Svelto.IoC;
using UnityEngine;

internal sealed class AvatarVisibility : IInitialize

{

    public AvatarVisibility()
    {
        SetAvatarHiders(new List<AvatarHider>());
    }

    [Inject]
    public AvatarVisibilityEvents Events { private get; set; }

    public List<AvatarHider> GetAvatarHiders()

    {
        return _avatarHiders;
    }

    private void SetAvatarHiders(List<AvatarHider> value)

    {
        _avatarHiders = value;
    }

    void IInitialize.OnDependenciesInjected()
    {
        Events.AddObjectsRegisteredListener(OnObjectsRegistered);
    }

    public void HideAvatars()
    {
        foreach (AvatarHider hider in GetAvatarHiders())
        {
            hider.HideAvatar();

            hider.ResetCameraPositionAndRotationToDefault();
        }

        if (_toggledObject != null)
        {
            // The snapshot is taken at each hide. A second hide with no show in between records
            // false.
            _toggledObjectWasActive = _toggledObject.activeSelf;

            _toggledObject.SetActive(false);
        }

        if (_hiddenObject != null)
        {
            _hiddenObject.SetActive(false);
        }
    }

    public void ShowAvatars()
    {
        foreach (AvatarHider hider in GetAvatarHiders())
        {
            hider.ShowAvatar();

            hider.ResetCameraPositionAndRotationToDefault();
        }

        if (_toggledObject != null)
        {
            _toggledObject.SetActive(_toggledObjectWasActive);
        }

        if (_hiddenObject != null)
        {
            _hiddenObject.SetActive(true);
        }
    }

    private void OnObjectsRegistered(GameObject toggledObject, GameObject hiddenObject)
    {
        _toggledObject = toggledObject;

        _hiddenObject = hiddenObject;
    }

    private List<AvatarHider> _avatarHiders;

    private GameObject _toggledObject;

    private GameObject _hiddenObject;

    /// <summary>
    /// Defaults to true, so a show before any hide turns the toggled object on.
    /// </summary>
    private bool _toggledObjectWasActive = true;
}
