/*
 * Command that hands two texture atlases and their named rectangles to both the injected
 * TextureAtlas and WeaponEventBridge. SetTextures stores the four values and returns the command
 * for chaining, and Execute passes them on, TextureAtlas first.
 */
using System.Collections.Generic;
using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

internal class UpdateAtlasCommand : ICommand
{
    private TextureAtlas _updater;
    private WeaponEventBridge _renderer;
    /// <summary>
    /// These four protected fields hold whatever SetTextures last stored, and they are null before
    /// the first call.
    /// </summary>
    protected Texture2D atlasTexture;
    protected IDictionary<string, Rect> atlasRects;
    protected Texture2D overlayTexture;
    protected IDictionary<string, Rect> overlayRects;

    [Inject]
    internal TextureAtlas Updater
    {
        private get
        {
            return this._updater;
        }
        set
        {
            this._updater = value;
        }
    }

    [Inject]
    internal WeaponEventBridge Renderer
    {
        private get
        {
            return this._renderer;
        }
        set
        {
            this._renderer = value;
        }
    }

    public ICommand SetTextures(Texture2D hsAtlas, IDictionary<string, Rect> hsMarkers, Texture2D umAtlas, IDictionary<string, Rect> umMarkers)
    {
        this.atlasTexture = hsAtlas;
        this.atlasRects = hsMarkers;
        this.overlayTexture = umAtlas;
        this.overlayRects = umMarkers;
        return this;
    }

    public virtual void Execute()
    {
        this.Updater.SetAll(this.atlasTexture, this.atlasRects, this.overlayTexture, this.overlayRects);
        this.Renderer.SetAtlases(this.atlasTexture, this.atlasRects, this.overlayTexture, this.overlayRects);
    }
}
