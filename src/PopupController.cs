/*
 * Shows warning popups for invalid cube placements and tutorial messages in one popup view. The
 * constructor subscribes to the two observers, and injection subscribes to screen changes. The
 * view and message table arrive through SetPopupView and RegisterMessages, and the view must be
 * set before any of those callbacks fires. ShowPopup and HidePopup run as tasks that animate the
 * view. A tutorial message that arrives while a popup is visible waits as pending and is shown
 * once HidePopup finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.Tasks.Enumerators;

internal sealed class PopupController : IInitialize
{
    private bool _showInterrupted;

    private bool _messagesRegistered;

    private PopupMessageView _popupView;

    private PlacementObserver _placementObserver;

    private TutorialMessageObserver _tutorialObserver;

    private TutorialMessageData _pendingMessage;

    private Dictionary<InvalidPlacementType, PopupMessageInfo> _messages = new Dictionary<InvalidPlacementType, PopupMessageInfo>();

    [InjectAttribute]
    internal GuiScreenService InputManagerProperty { private get; set; }

    [InjectAttribute]
    internal CubeColorUpdaterRegistry TutorialStateProperty { private get; set; }

    void IInitialize.OnDependenciesInjected()
    {
        this.InputManagerProperty.AddScreenChanged(new Action(this.OnScreenChanged));
    }

    private void OnScreenChanged()
    {
        // Leaving the main screen hides the popup at once, with no out animation.
        if (!this.InputManagerProperty.IsMainScreenCurrent())
        {
            this._popupView.Hide();
        }
    }

    public PopupController(PlacementObserver placementObserver, TutorialMessageObserver tutorialObserver)
    {
        this._placementObserver = placementObserver;
        this._tutorialObserver = tutorialObserver;
        if ((object)this._placementObserver != null)
        {
            this._placementObserver.AddAction(new ObserverAction<InvalidPlacementType>(this.OnInvalidPlacement));
        }

        if ((object)this._tutorialObserver != null)
        {
            this._tutorialObserver.AddAction(new ObserverAction<TutorialMessageData>(this.OnTutorialMessage));
        }
    }

    private void OnInvalidPlacement(ref InvalidPlacementType placementType)
    {
        PopupMessageInfo info;
        // An unregistered placement type or an already visible popup makes the call do nothing;
        // placement warnings are never queued.
        if (this._messages.TryGetValue(placementType, out info) && !this._popupView.IsActive())
        {
            string text = StringTableBase<StringTable>.Instance.GetReplaceStringWithInputActionKeyMap(info.Text);
            if (info.stringOverridesByCubeType.Length > 0)
            {
                CubeTypeID selectedCubeType = this.TutorialStateProperty.GetCubeType();
                // The loop does not stop at a match, so when several overrides share the selected
                // cube type, the last one wins.
                for (int i = 0; i < info.stringOverridesByCubeType.Length; i++)
                {
                    if (info.stringOverridesByCubeType[i].GetCubeType() == selectedCubeType)
                    {
                        text = StringTableBase<StringTable>.Instance.GetReplaceStringWithInputActionKeyMap(info.stringOverridesByCubeType[i].stringToShow);
                    }
                }
            }

            this._popupView.SetupMessage(text, PopupMessageCategory.Warning);
            this._popupView.Show();
            TaskRunner.Instance.Run(this.ShowPopup(info.VisibleTime));
        }
    }

    private void OnTutorialMessage(ref TutorialMessageData message)
    {
        // Setting the interrupt flag stops a running ShowPopup from playing its own out animation
        // and hide after HidePopup has taken over.
        if (message.justHideExistingMessages && this._popupView.IsActive())
        {
            this._showInterrupted = true;
            TaskRunner.Instance.Run(new Func<IEnumerator>(this.HidePopup));
        }

        if (!message.justHideExistingMessages && !this._popupView.IsActive())
        {
            string text = StringTableBase<StringTable>.Instance.GetReplaceStringWithInputActionKeyMap(message.text);
            this._popupView.SetupMessage(text, PopupMessageCategory.Tutorial);
            this._popupView.Show();
            TaskRunner.Instance.Run(this.ShowPopup(message.timeToShow));
        }
        else if (!message.justHideExistingMessages)
        {
            // A visible popup makes the new message wait: it replaces any message already pending,
            // and HidePopup shows it after the current popup is hidden.
            this._pendingMessage = new TutorialMessageData(message.text, message.timeToShow, false);
            TaskRunner.Instance.Run(new Func<IEnumerator>(this.HidePopup));
        }
    }

    private IEnumerator HidePopup()
    {
        this._popupView.PlayAnimationOut();
        // The out animation gets half a second before the view is hidden.
        yield return new WaitForSecondsEnumerator(0.5f);
        this._popupView.Hide();
        // The pending message is cleared before it is shown, so it is shown only once.
        if (this._pendingMessage != null)
        {
            TutorialMessageData pending = this._pendingMessage;
            this._pendingMessage = null;
            this.OnTutorialMessage(ref pending);
        }
    }

    private IEnumerator ShowPopup(float visibleTime)
    {
        // The flag is cleared here, so a hide request interrupts only the show already running
        // when it arrives.
        this._showInterrupted = false;
        this._popupView.PlayAnimationIn();
        // A visible time of zero leaves the popup up until a tutorial hide request or a screen
        // change removes it.
        if (visibleTime == 0f)
        {
            yield break;
        }

        // With a visible time of 3, the popup animates in, waits 3 seconds, animates out, waits
        // 0.5 seconds and hides, about 3.5 seconds in all.
        yield return new WaitForSecondsEnumerator(visibleTime);
        // The flag is checked again before each step because HidePopup may have taken over during
        // either wait.
        if (!this._showInterrupted)
        {
            this._popupView.PlayAnimationOut();
        }

        if (!this._showInterrupted)
        {
            yield return new WaitForSecondsEnumerator(0.5f);
        }

        if (!this._showInterrupted)
        {
            this._popupView.Hide();
        }
    }

    /// <summary>
    /// Whichever of SetPopupView and RegisterMessages runs second hides the view, so the popup
    /// starts hidden in either order.
    /// </summary>
    internal void SetPopupView(PopupMessageView popupView)
    {
        this._popupView = popupView;
        if (this._messagesRegistered)
        {
            this._popupView.Hide();
        }
    }

    internal void RegisterMessages(PopupMessageInfo[] messages)
    {
        for (int i = 0; i < messages.Length; i++)
        {
            // Dictionary.Add throws ArgumentException on a repeated placement type, within one
            // array or across calls.
            this._messages.Add(messages[i].type, messages[i]);
        }

        this._messagesRegistered = true;
        if (this._popupView != null)
        {
            this._popupView.Hide();
        }
    }
}
