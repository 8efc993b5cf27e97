/*
 * Drives the paint tool: it loads a color palette through a service request, keeps the color
 * model, paint view and color listeners in step, and steps through swatches on d-pad input.
 * OnDependenciesInjected subscribes to premium-timer and color-model events and starts the palette
 * request. OnFrameworkInitialized then applies the palette or reports the request error. Premium
 * state, set by the timer callbacks, widens the swatch range from four to sixteen and drives the
 * view's premium lock. The view and painter come in through setters.
 */
using System;
using Svelto.IoC;
using Svelto.Context;
using Svelto.ServiceLayer;
using UnityEngine;
using Mothership;

sealed class PaintToolPresenter : IInitialize, IWaitForFrameworkInitialization, ComponentBase3, ICharacterInputListener, Svelto.ES.Legacy.IComponent
{
    [Inject]
    public CubeColorUpdaterRegistry ColorModel { private get; set; }

    [Inject]
    public PremiumTimer TimeService { private get; set; }

    [Inject]
    public IServiceRequestFactory RequestFactory { private get; set; }

    [Inject]
    public PaintColorSelectorScreen PaintSession { private get; set; }

    [Inject]
    public IHudController ToolMode { private get; set; }

    [Inject]
    public PaintFillAnimator InputBlocker { private get; set; }

    public void SetPaintToolView(PaintToolView ptv)
    {
        _ptv = ptv;
    }

    PaintToolView getPaintToolView()
    {
        return _ptv;
    }

    public void SetCubePainter(DisplayCubePainter dcp)
    {
        _dcp = dcp;
    }

    DisplayCubePainter getDisplayCubePainter()
    {
        return _dcp;
    }

    public void AddColorSelectedListener(Action<int> listener)
    {
        _colorSelectedListeners += listener;
    }

    public void RemoveColorSelectedListener(Action<int> listener)
    {
        _colorSelectedListeners -= listener;
    }

    public void AddColorReselectedListener(Action<int> listener)
    {
        _colorReselectedListeners += listener;
    }

    public void RemoveColorReselectedListener(Action<int> listener)
    {
        _colorReselectedListeners -= listener;
    }

    void IInitialize.OnDependenciesInjected()
    {
        TimeService.AddTimeChangedListener(onPremiumTimeChanged);
        TimeService.AddExpiredListener(onPremiumExpired);
        ColorModel.SubscribeLevelChanged(onColorChanged);
        retrievePalette();
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        // On error, the stored failure is logged, reported and cleared, and the palette is not
        // applied.
        if (paletteRequestError != null)
        {
            if (paletteRequestError.exceptionThrown != null)
                Debug.LogException(paletteRequestError.exceptionThrown);
            else
                Debug.LogException(new Exception("Failed to retrieve Palette"));

            ErrorReporter.pdf(paletteRequestError);

            paletteRequestError = null;
        }
        else
        {
            // This branch indexes currentPalette, so the palette answer must have arrived before
            // framework initialization; the tool starts on swatch 0.
            ColorModel.SetLevel(0);
            ColorModel.SetCube(currentPalette[0]);
            // Without a view, the model is still set but the listeners are not told.
            if (getPaintToolView() != null)
            {
                getPaintToolView().SetCurrentPalette(currentPalette);
                _colorSelectedListeners(ColorModel.GetLevel());
                ColorModel.SetCube(currentPalette[ColorModel.GetLevel()]);
                getPaintToolView().SetCurrentColor(ColorModel.GetLevel());
            }
        }
    }

    public void SetPaintActive(bool active)
    {
        getPaintToolView().SetActive(active);
        // Reapplies the premium lock, because setPremiumColorLock skips an inactive view and timer
        // changes made while it was inactive would otherwise not show.
        setPremiumColorLock(_isPremium);
    }

    public bool IsPaintActive()
    {
        return getPaintToolView().IsActive();
    }

    public void Unsubscribe()
    {
        TimeService.RemoveTimeChangedListener(onPremiumTimeChanged);
        TimeService.RemoveExpiredListener(onPremiumExpired);
        ColorModel.UnsubscribeLevelChanged(onColorChanged);
    }

    public void SelectColor(byte colorIndex)
    {
        PaintSession.OpenBuildMode();
        switchPaintSwatchFromTapOrScroll(colorIndex);
    }

    void retrievePalette()
    {
        // Success stores the table in currentPalette and failure stores the error in
        // paletteRequestError; OnFrameworkInitialized reads whichever one was set.
        var query = RequestFactory.Create<ConfigService>();

        query.SetAnswer(new ServiceAnswer<ColorTable>(RetrievePalette, FailedToRetrievePalette));
        query.Execute();
    }

    void onPremiumTimeChanged(TimeSpan timeLeft)
    {
        _isPremium = true;
        setPremiumColorLock(_isPremium);
    }

    void onPremiumExpired()
    {
        _isPremium = false;
        setPremiumColorLock(_isPremium);
    }

    void onColorChanged(byte colorIndex)
    {
        ColorModel.SetCube(currentPalette[colorIndex]);
        getPaintToolView().SetCurrentColor(colorIndex);
        _colorSelectedListeners(colorIndex);
    }

    void setPremiumColorLock(bool isPremium)
    {
        if (getPaintToolView().IsActive())
        {
            getPaintToolView().SetPremiumLocked(isPremium);
        }
    }

    public void HandleEditingInput(AxisValueBuffer newInputs)
    {
        // The painter check uses Unity's object-to-bool conversion, so a null or destroyed painter
        // blocks input. Input is also blocked unless the HUD is in Paint readiness, the painter is
        // active and enabled, InputBlocker is not running, and the rotate axis is nonzero.
        if (getDisplayCubePainter() && ToolMode.GetReadinessState() == IHudController.ReadinessState.Paint &&
            getDisplayCubePainter().isActiveAndEnabled && !InputBlocker.IsRunning() &&
            newInputs[EditingInputAxis.ROTATE_CUBE] != 0f)
        {
            handleDPadInput(newInputs[EditingInputAxis.ROTATE_CUBE]);
        }
    }

    void handleDPadInput(float inputSign)
    {
        int newPaintTypeIndex = ColorModel.GetLevel();

        // Negative input moves to the next swatch and positive input to the previous one.
        if (inputSign < 0)
            newPaintTypeIndex = getNextPaintSwatch(newPaintTypeIndex);
        else if (inputSign > 0)
            newPaintTypeIndex = getPreviousPaintSwatch(newPaintTypeIndex);

        switchPaintSwatchFromTapOrScroll((byte)newPaintTypeIndex);
    }

    int getNextPaintSwatch(int paintTypeIndex)
    {
        paintTypeIndex++;
        // Without premium the index is clamped to 3; with premium it wraps from 16 back to 0. For
        // example, a non-premium level of 10 left over from premium becomes 11 and then clamps to
        // 3.
        if (!_isPremium && paintTypeIndex >= 4)
            paintTypeIndex = 3;
        else if (_isPremium && paintTypeIndex >= 16)
            paintTypeIndex = 0;

        return paintTypeIndex;
    }

    int getPreviousPaintSwatch(int paintTypeIndex)
    {
        paintTypeIndex--;
        // Going below 0 wraps to 15 with premium and stays at 0 without it.
        if (paintTypeIndex < 0)
        {
            if (_isPremium)
                paintTypeIndex = 15;
            else
                paintTypeIndex = 0;
        }

        return paintTypeIndex;
    }

    void switchPaintSwatchFromTapOrScroll(byte newPaintTypeIndex)
    {
        // Choosing swatch 0 or 3 again fires only the reselected listeners, with no level change
        // and no sound. For example, without premium at level 3, next gives 4, which clamps to 3,
        // so this branch is taken.
        if (ColorModel.GetLevel() == newPaintTypeIndex && (newPaintTypeIndex == 0 || newPaintTypeIndex == 3))
        {
            _colorReselectedListeners(newPaintTypeIndex);
            return;
        }

        // Listeners hear the new index before the model, cube and view are updated.
        _colorSelectedListeners(newPaintTypeIndex);
        //sets the current color and handles any signaling needed for paint manager and display cubes
        ColorModel.SetLevel(newPaintTypeIndex);
        ColorModel.SetCube(currentPalette[ColorModel.GetLevel()]);

        getPaintToolView().SetCurrentColor(newPaintTypeIndex);
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.Color_Select));
    }

    void RetrievePalette(ColorTable newPalette)
    {
        currentPalette = newPalette;
    }

    void FailedToRetrievePalette(ServiceBehaviour exception)
    {
        paletteRequestError = exception;
    }

    static void onColorSelectedHandler(int newValue)
    {
    }

    static void onColorReselectedHandler(int newValue)
    {
    }

    private PaintToolView _ptv;
    private DisplayCubePainter _dcp;
    /// <summary>
    /// The empty static handlers keep both events non-null, so they are invoked without null
    /// checks.
    /// </summary>
    private event Action<int> _colorSelectedListeners = onColorSelectedHandler;
    private event Action<int> _colorReselectedListeners = onColorReselectedHandler;

    bool _isPremium;
    ColorTable currentPalette;
    ServiceBehaviour paletteRequestError;
}
