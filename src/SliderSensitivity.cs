/*
 * Sets steering sensitivity from the slider value when the press is released.
 */
using UnityEngine;

public class SliderSensitivity : MonoBehaviour {

	public UISlider slider;

	void OnPress (bool down)
	{
		if(down == false)
		{
			// Only exact values 0, 0.25, 0.5, 0.75 and 1 map (to 0.65 through 2); other values
			// change nothing.
			if(slider.value == 0)
			{
				Level.SetSensitivity(0.65f);
			}
			else if(slider.value == 0.25f)
			{
				Level.SetSensitivity(1f);
			}
			else if(slider.value == 0.5f)
			{
				Level.SetSensitivity(1.25f);
			}
			else if(slider.value == 0.75f)
			{
				Level.SetSensitivity(1.75f);
			}
			else if(slider.value == 1f)
			{
				Level.SetSensitivity(2f);
			}
		}
	}
}
