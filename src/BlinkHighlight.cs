/*
 * Blinks a ColorFade a set number of times. Play starts the first fade, and each ColorFadeEnd
 * message restarts it until blinksLeft reaches zero, so blinks 3 gives three fades.
 */
using UnityEngine;

public class BlinkHighlight : MonoBehaviour {

	public ColorFade colorFade;
	private int blinksLeft;
	public int blinks = 3;
	
	void Awake()
	{
		if (colorFade == null) {
			colorFade = GetComponent<ColorFade>();
		}
		
		if (colorFade == null) {
			Destroy(this);
		}
	}
	
	public void Play()
	{
		blinksLeft = blinks -1;
		colorFade.Play();
	}
	
	void ColorFadeEnd()
	{
		if (blinksLeft <= 0) {
			return;
		}
		
		blinksLeft--;		
		colorFade.Play();
	}
	
}
