/*
 * Shows one pooled tooltip for a tooltip area. SetTooltipArea must be called first; then
 * SetVisible(true) takes a tooltip object from the pool, parents it under the UI root and fills it
 * with the area's text. The hide calls deactivate the object and return it to the pool.
 */
using System;
using UnityEngine;
using Svelto.IoC;
using Robocraft.GUI.Iteration2;

/// <summary>
/// simple presenter to raise a hover popup tooltip when a tooltip area is activated
/// </summary>
sealed class TooltipPresenter : IInvitablePresenter
{
    [Inject]
    internal GameObjectPool Pool { private get; set; }

    GenericTooltipArea viewComponent;
    /// <summary>
    /// Non-null exactly while a tooltip is shown, so a second show does nothing and a second hide
    /// has no effect.
    /// </summary>
    GameObject instance;

    public TooltipPresenter()
    { }

    public void SetTooltipArea(GenericTooltipArea view)
    {
        viewComponent = view;
    }

    internal void SetVisible(bool show)
    {
        // Showing with empty or null text hides any tooltip instead.
        if (show && !String.IsNullOrEmpty(viewComponent.text))
        {
            ShowGenericTooltip();
            return;
        }

        HideGenericTooltip();
    }

    internal void Hide()
    {
        HideGenericTooltip();
    }

    internal void HideIfEmpty()
    {
        if (string.IsNullOrEmpty(viewComponent.text))
        {
            HideGenericTooltip();
            return;
        }
    }

    /// <summary>
    /// SetActive(true) does nothing; only false hides.
    /// </summary>
    public void SetActive(bool tip)
    {
        if (!tip)
        {
            HideGenericTooltip();
        }
    }

    void ShowGenericTooltip()
    {
        if (instance != null)
            return;

        string txt = viewComponent.text;
        if (viewComponent.localizeText)
            txt = StringTableBase<StringTable>.Instance.GetString(txt);

        UIWidget tooltipAnchorWidget = viewComponent.GetReferenceWidget();
        var goInstance = Pool.Use(viewComponent.tooltipPrefab.name, GameObjectGenerator);
        SetParentCustom(goInstance.transform, GetTooltipParentTransform());
        ITooltipPresenter goView = goInstance.GetComponent<ITooltipPresenter>();
        goView.ShowTooltip(tooltipAnchorWidget, txt, viewComponent.location);

        instance = goInstance;
    }

    void HideGenericTooltip()
    {
        if(instance != null)
        {
            instance.SetActive(false);
            SetParentCustom(instance.transform, null);
            // Returned under the same prefab name it was taken with.
            Pool.Recycle(instance, viewComponent.tooltipPrefab.name);

            instance = null;
        }
    }

    GameObject GameObjectGenerator()
    {
        GameObject createdTooltip = GuiViewFactory.InstantiateView(viewComponent.tooltipPrefab, null, null);
        return createdTooltip;
    }

    UnityEngine.Transform GetTooltipParentTransform()
    {
        var root = viewComponent.GetComponentInParent<UIRoot>();
        return root.transform;
    }

    /// <summary>
    /// Unity keeps world scale when the parent changes, so the local scale is put back to keep the
    /// tooltip's own scale under the new parent.
    /// </summary>
    static void SetParentCustom(Transform t, Transform parent)
    {
        var originalScale = t.localScale;
        t.parent = parent;
        t.localScale = originalScale;
    }
}
