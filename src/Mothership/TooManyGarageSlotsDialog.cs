/*
 * Show sets the label text and activates the dialog's own game object, and Hide deactivates it.
 */
#region

using UnityEngine;

#endregion

namespace Mothership
{
  internal class TooManyGarageSlotsDialog : MonoBehaviour
  {
    public UILabel Message;

    public void Show(string message)
    {
      Message.text = message;
      gameObject.SetActive(true);
    }

    public void Hide()
    {
      gameObject.SetActive(false);
    }
  }
}
