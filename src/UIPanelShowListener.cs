/*
 * Listens for ButtonType signals from the signal chain, activating the assigned panel's object on
 * ShowAPanel and deactivating it on HideAPanel; any other data is ignored.
 */
using UnityEngine;
using Svelto.SignalChain;

internal sealed class UIPanelShowListener : MonoBehaviour, IChainListener
{
    public UIPanel panel;

    public UIPanelShowListener() { }

    private void Start()
    {
    }

    public void Listen(object data)
    {
        if(data is ButtonType)
        {
            ButtonType type = (ButtonType)data;
            if(type == ButtonType.ShowAPanel)
            {
                panel.gameObject.SetActive(true);
            }

            if(type == ButtonType.HideAPanel)
            {
                panel.gameObject.SetActive(false);
            }
        }
    }
}
