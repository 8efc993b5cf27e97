/*
 * While enabled, the mouse wheel moves the sibling UISlider whenever the cursor's world point,
 * from the main UI camera, lies in the panel's visible area; SetEnabled switches this on or off.
 */
using UnityEngine;
using Svelto.IoC;

internal class UISliderPanelMouseWheelScroller : MonoBehaviour
{
    public UIPanel panel;
    public float scrollSpeed = 1.0f;

    private Camera _uiCam;
    private UISlider _slider;
    private bool _enabled = true;

    internal void SetEnabled(bool value)
    {
        _enabled = value;
    }

    private void Start()
    {
        _slider = GetComponent<UISlider>();
        _uiCam = UICamera.mainCamera;
    }

    private void Update()
    {
        if(!_enabled)
        {
            return;
        }

        Vector3 pos = _uiCam.ScreenToWorldPoint(Input.mousePosition);

        if (panel.IsVisible(pos))
        {
            float value = Input.GetAxis(StringLookup.Lookup(1458744772));

            if(value != 0)
            {
                // Subtracting means a positive axis value lowers the slider; 0.1 at scrollSpeed 2
                // subtracts 0.2.
                _slider.value -= value * scrollSpeed;
            }
        }
    }
}
