using UnityEngine;
using UnityEngine.UI;

public class ZoomController : MonoBehaviour {
	
	private float minDist;
	private float maxDist;
	private float dist;
	private CameraHover hover;

	private ModeManager modeManager;
	private InputManager inputManager;
	private AnnotationManager annotationManager;

	public float zoomScale = 1f;

	// Use this for initialization
	void Start () {
		// Looks the component up by its type name, so it must be on the same GameObject.
		hover = (CameraHover) GetComponent( "CameraHover");
		modeManager = ModeManager.Instance;
		inputManager = InputManager.Instance;
		annotationManager = AnnotationManager.Instance;
	}
	
	// Update is called once per frame
	void Update () {

		// se algum zoom foi feito e nao se esta em modo de deteccao de zoom esse zoom nao deve ser aceito
		if (inputManager.GetSpread() != 0f && 
			modeManager.GetMode () == ModeManager.Mode.Annotation &&
		    !annotationManager.IsEditingText ()) {
			// Any pinch while annotating, outside text editing, leaves annotation mode.
			modeManager.SetMode (ModeManager.Mode.Default);
		}

		// se  zoom foi feito e estiver editando algum texto, devera acabar a edicao
		if (inputManager.GetSpread() != 0f && 
			modeManager.GetMode () == ModeManager.Mode.Annotation &&
		    annotationManager.IsEditingText () &&
		    !inputManager.SpreadIsThroughSW()
		    ) {
			// While text is being edited, a pinch ends the editing unless SpreadIsThroughSW
			// reports it.
			modeManager.SetMode (ModeManager.Mode.Default);
		}

		// Spreading gives a negative delta, which zooms in; multiplying by the frame time keeps
		// the speed the same at any frame rate.
		hover.UpdateDistanceDelta(-inputManager.GetSpread() * Time.deltaTime );
	}

}
