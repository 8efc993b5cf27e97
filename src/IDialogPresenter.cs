/*
 * Loads a dialog as a coroutine, handing over a callback for the confirm choice.
 */
using System;
using System.Collections;

interface IDialogPresenter
{
    IEnumerator LoadAsync( Action<ConfirmChoice> onChoice );
}
