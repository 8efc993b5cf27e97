/*
 * Controller for a generic text entry view. Messages from above set its start text from the target
 * data and set its focus, and user actions reported by the view are sent upward as messages
 * carrying this component's name. SetView has to run before any of this, since every path goes
 * through the stored view.
 */
using Mothership;
using Robocraft.GUI;

sealed class TextEntryController : GuiComponentBase
{
    GenericTextEntryComponentView _ThisTextEntryView;

    /// <summary>
    /// First index passed to GetData on SetData; it stays 0 until SetEntryIndex sets it, so set it
    /// before data arrives.
    /// </summary>
    int _EntryIndex;

    public override ComponentView GetView() { return _ThisTextEntryView; }

    /// <summary>
    /// SetData loads the start text from the target's stored entry, or an empty string when it reports
    /// zero; with no target, SetData does nothing. Every message is then passed to the base.
    /// </summary>
    public override void HandleMessage(GenericComponentMessage message)
    {
        if (message.Message == MessageType.SetData)
        {
            if (GetTarget() != null)
            {
                // Only the count for 0 is checked before reading at _EntryIndex.
                if (GetTarget().GetCount(0) != 0)
                {
                    string text = GetTarget().GetData<string>(_EntryIndex, 0);
                    _ThisTextEntryView.SetTextEntryStartValue(text);
                }
                else
                    _ThisTextEntryView.SetTextEntryStartValue(string.Empty);
            }
        }
        else if (message.Message == MessageType.SetFocus)
        {
            _ThisTextEntryView.ChangeTextEntryFocus(true);
        }
        else if (message.Message == MessageType.SetUnfocus)
        {
            _ThisTextEntryView.ChangeTextEntryFocus(false);
        }

        base.HandleMessage(message);
    }

    public override void SetView(ComponentView viewComp)
    {
        // The as-cast leaves the view null when viewComp is another view type.
        _ThisTextEntryView = viewComp as GenericTextEntryComponentView;
    }

    #region Event Handling

    public void SubmitText(string result)
    {
        // The submitted text travels in a StringDataContainer; the focus messages below carry no
        // data.
        _ThisTextEntryView.BubbleMessageUp(new GenericComponentMessage(MessageType.TextEntrySubmitted, string.Empty, GetName(), new StringDataContainer(result)));
    }

    internal void NotifyFocus()
    {
        _ThisTextEntryView.BubbleMessageUp(new GenericComponentMessage(MessageType.OnFocus, string.Empty, GetName()));
    }

    internal void NotifyUnfocus()
    {
        _ThisTextEntryView.BubbleMessageUp(new GenericComponentMessage(MessageType.OnUnfocus, string.Empty, GetName()));
    }

    public void NotifyTextChanged(string result)
    {
        _ThisTextEntryView.BubbleMessageUp(new GenericComponentMessage(MessageType.TextEntryChanged, string.Empty, GetName(), new StringDataContainer(result)));
    }

    /// <summary>
    /// Closing the clan screen drops focus directly on the view, with nothing bubbled up.
    /// </summary>
    public void OnSocialMessage(SocialMessage message) 
    {
        if (message.messageDispatched == SocialMessageType.ClanScreenClosed)
        {
            _ThisTextEntryView.ChangeTextEntryFocus(false);
        }
    }

    #endregion

    #region Internal / IoC

    internal void SetEntryIndex(int entryIndex)
    {
        _EntryIndex = entryIndex;
    }

    #endregion
}
