/*
 * Switches the avatar object on and off, and resets the camera to the local position and rotation
 * it had at Awake; every method does nothing while its field is unassigned.
 */
using UnityEngine;

/// <summary>
/// Hides and shows an avatar's object, and puts its camera back where it stood when the hider woke.
/// </summary>
internal sealed class AvatarHider : MonoBehaviour
{
    public GameObject avatar;

    public Transform cameraTransform;

    private Vector3 _defaultCameraPosition;

    /// <summary>
    /// If no camera was assigned at Awake, this stays identity and the position stays zero, so a
    /// camera assigned later is reset to that pose.
    /// </summary>
    private Quaternion _defaultCameraRotation = Quaternion.identity;

    private void Awake()
    {
        if (cameraTransform != null)
        {
            _defaultCameraPosition = cameraTransform.localPosition;
            _defaultCameraRotation = cameraTransform.localRotation;
        }
    }

    public void HideAvatar()
    {
        if (avatar != null)
        {
            avatar.SetActive(false);
        }
    }

    public void ShowAvatar()
    {
        if (avatar != null)
        {
            avatar.SetActive(true);
        }
    }

    public void ResetCameraPositionAndRotationToDefault()
    {
        if (cameraTransform != null)
        {
            cameraTransform.localPosition = _defaultCameraPosition;
            cameraTransform.localRotation = _defaultCameraRotation;
        }
    }
}
