using UnityEngine;

[ExecuteInEditMode]
public class DragObjectAlongAxis : MonoBehaviour {
	private ModeManager modeManager;
	// El plano que se usará para trasnsformar la posición del puntero
	// utilizado para obtener el punto que se debe mover, luego de aplicar una
	// proyección ortogonal a este plano
	
	public float max;	// una mayor distancia arbitraria al centro
	private Vector3 maxPos;
	public float min;
	private Vector3 minPos;
	public Vector3 targetAxis = Vector3.forward;	// el eje sobre el cual queremos mover los objetos
	private float limitMag;
	public bool localPosition = true;
	public Camera cam;
	
	private Plane plane;
	
	private Vector3 pivot;	// punto de dragado considerado
	private Vector3 lastCamPos;
	void Start () {
		modeManager = ModeManager.Instance;
		if(gameObject.GetComponent<DragByCollider>() == null)
		{
			gameObject.AddComponent<DragByCollider>();
		}
			if(cam == null)
		{
			cam = Camera.main;
		}
		if(!Application.isPlaying)
		{
			return;
		}
		// Equal limits, including both left at 0, mean the movement is unbounded.
		if(min == max)
		{
			min = float.NegativeInfinity;
			max = float.PositiveInfinity;
		}
		
		targetAxis.Normalize();
		if(localPosition)
		{
			// In local space the axis includes the object's scale, so min and max are measured in
			// scaled units.
			targetAxis = (transform.TransformPoint(targetAxis) - transform.position);
		}
		minPos = min*targetAxis + transform.position;
		maxPos = max*targetAxis + transform.position;
		
		// Infinite limits make this infinite or NaN, and ClampPosition then does nothing.
		limitMag = (minPos-maxPos).magnitude;
		SetPlane();
	}
	
	void Update () {
		if(cam.transform.position != lastCamPos)
		{
			SetPlane();
		}
	}
	void SetPlane()	// calculo algo que esté en el mismo plano que la cámara y que tenga la normal hacia el targetAxis
	{
		// Q is the closest point on the axis to the camera. The plane contains the axis and faces
		// the camera.
		Vector3 Q = ProjectQintoAB(cam.transform.position, transform.position, transform.position + targetAxis);
		Vector3 normalAux = (cam.transform.position-Q);
		// uso este punto y este vector para generar mi plano, que tendrá la normal apuntando hacia el punto de la cámara (o y, siempre están en sentidos contrarios= matriz identidad)
		
		plane = new Plane(normalAux.normalized,Q);
		lastCamPos = cam.transform.position;
	}
	
	public void WasDraggedAbs(DragByCollider.PosDelta delta)
	{
		modeManager.MomentarilyIgnoreCameraInput();
		Vector3 clickOnPlane = GetClickOnPlane(delta.pos);
		// Subtracting the pivot keeps the grabbed point under the pointer instead of snapping the
		// origin to it.
		clickOnPlane -= pivot;
		transform.position = ProjectQintoAB(clickOnPlane,transform.position, transform.position + targetAxis);
		ClampPosition();
	}
	public void WasClicked(Vector2 mousePos)
	{
		modeManager.MomentarilyIgnoreCameraInput();
		pivot = GetClickOnPlane(mousePos) - transform.position;
	}
	
	Vector3 GetClickOnPlane(Vector2 pos)
	{
		float distance;
		// This reads Input.mousePosition and ignores pos.
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		// con el rayo obtengo el click
		if(plane.Raycast(ray,out distance))
		{
			Debug.DrawLine(ray.GetPoint(0f),ray.GetPoint(distance),Color.black);
			return ray.GetPoint(distance);
		}
		// si no intersecta mantengo la posición
		return Vector3.zero;
	}
	// proyección ortogonal de un vector q sobre una recta que pasa por a,b
	Vector3 ProjectQintoAB(Vector3 q, Vector3 a, Vector3 b)
	{
		Vector3 res;
		Vector3 ap = (a-b);
		res = b + Vector3.Dot((q-b),ap)/Vector3.Dot(ap,ap)*ap;
		return res;
	}
	private void ClampPosition()
	{
		// how close are we?
		float distMag2Max = (maxPos - transform.position).magnitude;
		float distMag2Min = (minPos - transform.position).magnitude;
		// The object is inside the range only while it is nearer than the range length to both
		// ends.
		if((distMag2Max < limitMag && distMag2Min < limitMag) || float.IsNaN(distMag2Max) || float.IsNaN(distMag2Min) || float.IsInfinity(limitMag))
		{
			return;
		}
		// Outside the range, the object snaps to the nearer end.
		if(distMag2Max > distMag2Min)
		{
			transform.position = minPos;
		}
		else
		{
			transform.position = maxPos;
		}
	}
}
