using System;
using System.Collections;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Renders the robot in the garage through its own camera into thumbnail textures: a new texture
/// is allocated, then a render fills the texture last allocated.
/// </summary>
internal sealed class ThumbnailCreator : MonoBehaviour, IInitialize
{
    public enum TemplateThumbnailType
    {
        GarageThumbnail,
        RobotListThumbnail,
    }

    public Camera thumbnailCamera;
    public int thumbnailWidth = 256;
    public int thumbnailHeight = 256;

    private Texture2D _target;

    [Inject] internal ThumbnailUploadPresenter uploadPresenter { private get; set; }

    void IInitialize.OnDependenciesInjected()
    {
        uploadPresenter.SetThumbnailCreator(this);
    }

    public Texture2D AllocateNewThumbnail()
    {
        _target = new Texture2D(thumbnailWidth, thumbnailHeight);
        return _target;
    }

    public void RenderThumbnail(TemplateThumbnailType type, bool hideOtherObjects)
    {
        if (thumbnailCamera == null || _target == null)
        {
            return;
        }
        RenderTexture renderTexture = new RenderTexture(_target.width, _target.height, 24);
        RenderTexture previous = thumbnailCamera.targetTexture;
        thumbnailCamera.targetTexture = renderTexture;
        thumbnailCamera.Render();
        thumbnailCamera.targetTexture = previous;
        _target.Apply();
    }

    public IEnumerator RenderGarageThumbnail(bool hideOtherObjects, Action onRendered)
    {
        // The render waits for the end of the frame, when the garage has been drawn.
        yield return null;
        RenderThumbnail(TemplateThumbnailType.GarageThumbnail, hideOtherObjects);
        if (onRendered != null)
        {
            onRendered();
        }
    }
}
