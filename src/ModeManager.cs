using UnityEngine;
using System.Collections;

/**
 * @class ModeManager
 *
 * @brief Keeps the interaction mode of the lesson (default, annotation or highlight) and tells the
 * camera when it must hold still.
 */
public class ModeManager : MonoBehaviour{

	public enum Mode { Default, Annotation, Highlight }

	//Singletone pattern to get the instance of this class
	private static ModeManager instance;
	public static ModeManager Instance{
		get{
			if(instance != null) return instance;

			GameObject go = GameObject.Find("ModeManager");
			if(go != null){
				ModeManager script = go.GetComponent<ModeManager>();
				if(script != null) instance = script;
			}
			return instance;
		}
	}

	//Colors of the tool buttons, set in the inspector.
	public Color buttonBackActive;
	public Color buttonBackInactive;
	public Color buttonImageActive;
	public Color buttonImageInactive;

	private Mode mode = Mode.Default;

	//The frame of the last request to ignore the camera input; -1 for none.
	private int ignoreInputFrame = -1;

	private bool wantsController = false;

	public Mode GetMode(){
		return mode;
	}

	/**
	 * @brief Changes the mode. Entering the annotation mode starts the drawing, leaving it stops it.
	 * Setting the current mode again goes back to the default one, as the tool buttons and their
	 * exit buttons do.
	 */
	public void SetMode(Mode m){
		if(m == mode) m = Mode.Default;
		if(m == mode) return;

		Mode old = mode;
		mode = m;
		if(old == Mode.Annotation) AnnotationManager.Instance.StopDrawing();
		if(m == Mode.Annotation) AnnotationManager.Instance.StartDrawing();

		UniqueLessonManager.Instance.ModeChanged(m);
	}

	/**
	 * @brief Sets the mode once the camera has finished its transition, since the annotation mode
	 * locks the camera where it is.
	 */
	public void WaitTransitionAndGoToMode(Mode m){
		StopCoroutine("GoToModeAfterTransition");
		StartCoroutine("GoToModeAfterTransition", m);
	}

	private IEnumerator GoToModeAfterTransition(Mode m){
		CameraHover cameraHover = Camera.main.GetComponent<CameraHover>();
		while(cameraHover.GetTweenTime() > 0){
			yield return null;
		}
		SetMode(m);
	}

	/**
	 * @brief The camera does not move while drawing on the glass in front of it, or when the lesson asks for it.
	 */
	public bool IsCameraLocked(){
		return mode == Mode.Annotation || UniqueLessonManager.Instance.ShouldLockCameraInput();
	}

	/**
	 * @brief Makes the camera ignore the movement input of this frame and the next one (used while
	 * something else is being dragged).
	 */
	public void MomentarilyIgnoreCameraInput(){
		ignoreInputFrame = Time.frameCount;
	}

	public bool IgnoreCameraMoveInput(){
		return ignoreInputFrame >= 0 && Time.frameCount - ignoreInputFrame <= 1;
	}

	/**
	 * @brief Whether the user asked for the on-screen controller, which the right menu turns on and off.
	 */
	public bool UserWantsController(){
		return wantsController;
	}

	public void ToggleController(){
		wantsController = !wantsController;
	}
}
