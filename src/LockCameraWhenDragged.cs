using UnityEngine;

/// <summary>
/// On a slider thumb: while it is held, the camera ignores the drag, so moving the thumb does not
/// orbit the view.
/// </summary>
public class LockCameraWhenDragged : MonoBehaviour
{
	private bool pressed = false;

	void OnPress(bool isDown)
	{
		pressed = isDown;
	}

	void Update()
	{
		if (pressed)
			ModeManager.Instance.MomentarilyIgnoreCameraInput();
	}

	public bool IsPressed()
	{
		return pressed;
	}
}
