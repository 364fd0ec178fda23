using UnityEngine;

/// <summary>
/// On the object a lesson's HTML slider names: the slider's value (0 to 1, as text, from
/// LabMisturasUM.ControlSliderValueChanged) becomes the speed of an animation, 0 stopped and 1 normal.
/// </summary>
public class SliderAnimationSpeed : MonoBehaviour
{
	public AnimatorControl animationControl;

	void ControlSlider(string value)
	{
		animationControl.SetAnimationVelocity(float.Parse(value));
	}
}
