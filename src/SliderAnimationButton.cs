/*
 * Records the press state for the animation slider; only the object named AnimSlider reports value
 * changes, and every release notifies AnimationManager.
 */
using UnityEngine;

public class SliderAnimationButton : MonoBehaviour
{
  private bool beingDragged = false;

  AnimationManager manager;

	void Awake () {
    manager = AnimationManager.Instance;
	}

  void OnPress(bool isDown)
  {
    beingDragged = isDown;
    if(gameObject.name == "AnimSlider")
      manager.SliderValueChange();
    if(!isDown)
    {
      manager.SliderReleased();
    }
  }

  public bool IsPressed()
  {
    return beingDragged; 
  }
}
