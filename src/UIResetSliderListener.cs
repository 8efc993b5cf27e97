/*
 * Sets the sibling UISlider back to resetValue when a ResetSlider ButtonType arrives through the
 * signal chain; nothing happens before Start finds the slider or if there is none.
 */
using UnityEngine;
using Svelto.SignalChain;

internal sealed class UIResetSliderListener : MonoBehaviour, IChainListener
{
    public float resetValue = 1.0f;

    private UISlider _slider;

    public void Listen(object data)
    {
        if(data is ButtonType)
        {
            ButtonType type = (ButtonType)data;
            if(type == ButtonType.ResetSlider)
            {
                if(_slider != null)
                {
                    _slider.value = resetValue;
                }
            }
        }
    }

    private void Start()
    {
        _slider = GetComponent<UISlider>();
    }
}
