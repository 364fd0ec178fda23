/*
 * While the button is held, as reported by OnPress, changes the slider's value each frame at
 * incrementSize per second, upward when zoomIn is set and downward otherwise. For example, holding
 * for 2 seconds at 0.1 changes it by 0.2. Without a slider the component removes itself.
 */
using UnityEngine;

public class MicroButton : MonoBehaviour {
    private bool pressed = false;
    public UISlider slider;
    public float incrementSize = 0.1f;
    public bool zoomIn = true;

	// Use this for initialization
	void Start () {
	    if(slider == null){
            Destroy(this);
            return;
        }
	}

    void OnPress(bool isDown) {
      pressed = isDown;
    }

    public bool IsPressed(){
      return pressed;
    }
	
	// Update is called once per frame
	void Update () {
      if(!pressed) {
        return;
      }
      
      if(zoomIn) {
        slider.sliderValue += incrementSize * Time.deltaTime;
      } else {
        slider.sliderValue -= incrementSize * Time.deltaTime;
      }
	}
}
