/*
 * A click builds a signal chain on listenerParent and broadcasts the language string on it.
 */
#region

using Svelto.SignalChain;
using UnityEngine;

#endregion

namespace Mothership
{
  internal class UILanguageButton : MonoBehaviour
  {
    public UILabel label;
    public UISprite flagSprite;
    /// <summary>
    /// Not serialized, so code must set it before a click.
    /// </summary>
    [System.NonSerialized]
    public string language;
    public Transform listenerParent;

    public void OnClick()
    {
      SignalChain signalChain = new SignalChain(listenerParent);
      signalChain.Broadcast(language);
    }
  }
}
