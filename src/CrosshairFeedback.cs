/*
 * Drives HUD crosshair widgets for one weapon context. It spreads reticle pieces by a smoothed
 * spread value and swaps between base, hit and zoom widgets. The constructors store the widgets
 * and settings, and Register or Unregister hand the instance to the weapon context.
 * SetCurrentSpread feeds SpreadUpdate. Hit starts a timed hit state that UpdateState ends once
 * Time.time passes the expiry, and subclasses hook in through the virtual methods.
 */
using UnityEngine;
using Simulation.Hardware.Weapons;
using System.Collections.Generic;

internal partial class CrosshairFeedback
{
    internal CrosshairFeedback(GameObject spreadCrosshairAsset,
                  GameObject hitCrossHairAsset,
                  GameObject zoomCrossHairAsset,
                  GameObject zoomCrossHairReticleAsset,
                  CrosshairContext weapon,
                  CrosshairWidget crosshairWidget,
                  float distanceFactor)
    {
        // This constructor fills the spread piece list only when a zoom reticle asset is given;
        // otherwise SpreadUpdate moves nothing.
        hud_widgets_crosshair_ = spreadCrosshairAsset;
        hud_widgets_crosshair_hit_ = hitCrossHairAsset;
        hud_widgets_zoom_crosshair_ = zoomCrossHairAsset;
        weapon_ = weapon;
        maxOffset = distanceFactor;

        hud_crosshair_hit_duration_ = crosshairWidget.HitDuration;

        if (zoomCrossHairReticleAsset != null)
        {
            CollectPieces(zoomCrossHairReticleAsset);
        }
    }

    /// <summary>
    /// Sets no zoom crosshair, so SetState and SetSecondaryActive use only the spread and hit
    /// widgets with this constructor.
    /// </summary>
    internal CrosshairFeedback(GameObject spreadCrosshairAsset,
                  GameObject hitCrossHairAsset,
                  CrosshairContext weapon,
                  CrosshairWidget crosshairWidget,
                  float distanceFactor)
    {
        hud_widgets_crosshair_ = spreadCrosshairAsset;
        hud_widgets_crosshair_hit_ = hitCrossHairAsset;
        maxOffset = distanceFactor;
        weapon_ = weapon;

        hud_crosshair_hit_duration_ = crosshairWidget.HitDuration;
    }

    public void SetCurrentSpread(float rel)
    {
        currentSpread = rel;
    }

    internal virtual void OnReset() { }

    internal virtual void SpreadUpdate()
    {
        float relativeSpread = GetAverageSpread();

        // Each piece moves from its rest offset along its own negative up axis; for example, a
        // smoothed spread of 0.5 with maxOffset 60 moves it 30 units.
        for (int i = 0; i < spreadCrosshairPieces_.Count; i++)
        {
            SpriteAnchorData crosshairPart = spreadCrosshairPieces_[i];
            crosshairPart.Anchor.localPosition = crosshairPart.Offset - crosshairPart.Anchor.up * relativeSpread * maxOffset;
        }
    }

    internal void Register()
    {
        weapon_.EnableCrosshairWidgets(this);
    }

    internal void Unregister()
    {
        weapon_.DisableCrosshairWidgets(this);
    }

    protected float GetAverageSpread()
    {
        // This enqueues before dividing, so Count is at least 1. Trimming keeps the last 8
        // samples; for example, samples 0.2 and 0.6 average to 0.4.
        s_lastShotSpreadElapsedRelAverageQueue.Enqueue(currentSpread);
        while (s_lastShotSpreadElapsedRelAverageQueue.Count > 8)
            s_lastShotSpreadElapsedRelAverageQueue.Dequeue();

        float relAverage = 0f;
        foreach (float value in s_lastShotSpreadElapsedRelAverageQueue)
            relAverage += value;

        relAverage /= s_lastShotSpreadElapsedRelAverageQueue.Count;
        return relAverage;
    }

    internal void CollectPieces(GameObject crosshair)
    {

        // Inactive children are included, and only the sprites at even positions in the child
        // order (0, 2, 4 and so on) are kept, each with its current local position as its rest
        // offset.
        UISprite[] updatingPieces = crosshair.GetComponentsInChildren<UISprite>(true);

        int i = 0;
        foreach (UISprite piece in updatingPieces)
        {
            if (i % 2 == 0)
            {
                spreadCrosshairPieces_.Add(new SpriteAnchorData(piece.transform, piece, piece.transform.localPosition));
            }
            i++;
        }
    }

    internal virtual void OnVisibilityChanged(bool visible) { }

    internal virtual void UpdateState() 
    {
        // A hit reverts to Base only when UpdateState is called after hitExpiryTime.
        if (currentState == CrosshairState.Hit)
        {
            if (UnityEngine.Time.time > hitExpiryTime)
            {
                SetState(CrosshairState.Base);
            }
        }
    }

    public void Hit(int hitStrength)
    {
        // Each new hit pushes the expiry forward, even while the state is already Hit and SetState
        // changes nothing.
        hitExpiryTime = UnityEngine.Time.time + hud_crosshair_hit_duration_;
        SetState(CrosshairState.Hit);
        OnHit(hitStrength);
    }

    protected virtual void OnHit(int hitStrength)
    {

    }

    public void SetSecondaryActive(bool zoomCrosshairActive)
    {
        // The spread crosshair is always shown opposite the zoom crosshair, including when there
        // is no zoom widget.
        if (hud_widgets_zoom_crosshair_ != null)
            hud_widgets_zoom_crosshair_.SetActive(zoomCrosshairActive);

        hud_widgets_crosshair_.SetActive(!zoomCrosshairActive);
    }

    internal virtual void SetState(CrosshairState newResource)
    {
        // Setting the state it already has does nothing. While the zoom crosshair is active in the
        // hierarchy, the spread crosshair is left alone so that zoom mode is not overridden.
        if (currentState != newResource)
        {
            hud_widgets_crosshair_hit_.SetActive(newResource == CrosshairState.Hit);

            if (hud_widgets_zoom_crosshair_ == null || !hud_widgets_zoom_crosshair_.activeInHierarchy)
                hud_widgets_crosshair_.SetActive(newResource == CrosshairState.Base);

            currentState = newResource;
        }
    }

        // The factor to scale the distance vectors
    protected float maxOffset = 60f;
    /// <summary>
    /// This is the target of Register and Unregister.
    /// </summary>
    protected CrosshairContext weapon_;

    protected float hitExpiryTime;
    /// <summary>
    /// Both constructors replace this default with the widget's HitDuration.
    /// </summary>
    protected float hud_crosshair_hit_duration_ = 0.2f;

    GameObject hud_widgets_crosshair_hit_;
    GameObject hud_widgets_zoom_crosshair_;
    GameObject hud_widgets_crosshair_;

    protected CrosshairState currentState;

    protected List<SpriteAnchorData> spreadCrosshairPieces_ = new List<SpriteAnchorData>();

    // Store the last few relative spreads to reduce flickering, 8 elements is enough
    Queue<float> s_lastShotSpreadElapsedRelAverageQueue = new Queue<float>(9);
    /// <summary>
    /// This is the raw spread set by SetCurrentSpread; GetAverageSpread smooths it before use.
    /// </summary>
    protected float currentSpread;
}
