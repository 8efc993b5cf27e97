/*
 * Reads and writes the assigned slider's value, returning 0 and ignoring writes when no slider is
 * assigned.
 */
using UnityEngine;

internal sealed class UISliderMoverCollider : MonoBehaviour
{
	 public UISlider slider;

	 public float GetSliderValue()
     {
        if(slider != null)
        {
            return slider.value;
        }
        
        return 0.0f;
     }

     public void SetSliderValue(float value)
     {
        if(slider != null)
        {
            slider.value = value;
        }
     }
}
