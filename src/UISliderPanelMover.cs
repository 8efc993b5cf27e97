using UnityEngine;

/// <summary>
/// Sits on a list's panel and moves it with a slider: the slider's value, 0 to 1, runs the panel
/// up over the part of panelSize (the height of its contents) that the view does not show.
/// The lists set panelSize.y as they lay out their rows and call OnValueChange.
/// </summary>
internal sealed class UISliderPanelMover : MonoBehaviour
{
    public UISlider slider;
    public Vector2 panelSize;
    public float viewHeight;

    private Vector3 _startPosition;
    private bool _started;

    private void Start()
    {
        KeepStartPosition();
        if (slider != null)
        {
            slider.onChange.Add(new EventDelegate(OnValueChange));
        }
    }

    private void KeepStartPosition()
    {
        if (!_started)
        {
            _startPosition = transform.localPosition;
            _started = true;
        }
    }

    public void OnValueChange()
    {
        KeepStartPosition();
        float value = slider != null ? slider.value : 0f;
        float hidden = Mathf.Max(0f, panelSize.y - viewHeight);
        transform.localPosition = _startPosition + new Vector3(0f, value * hidden, 0f);
    }
}
