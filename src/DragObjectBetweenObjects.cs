using UnityEngine;

/// <summary>
/// Moves the object along targetAxis, like DragObjectAlongAxis, but with its own plane
/// construction.
/// </summary>
public class DragObjectBetweenObjects : MonoBehaviour {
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
		if(min == max)
		{
			min = float.NegativeInfinity;
			max = float.PositiveInfinity;
		}
		
		targetAxis.Normalize();
		if(localPosition)
		{
			targetAxis = (transform.TransformPoint(targetAxis) - transform.position);
		}
		minPos = min*targetAxis + transform.position;
		maxPos = max*targetAxis + transform.position;
		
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
		// A is the camera position, as a world point.
		Vector3 A = cam.transform.position;
		Vector3 Q = ProjectQintoAB(A, transform.position, transform.position + targetAxis);
		Vector3 normalAux = Q-A;
		// uso este punto y este vector para generar mi plano, que tendrá la normal apuntando hacia el punto de la cámara (o y, siempre están en sentidos contrarios= matriz identidad)
		
		plane = new Plane(normalAux,transform.position);
		lastCamPos = cam.transform.position;
	}
	
	public void WasDraggedAbs(DragByCollider.PosDelta delta)
	{
		modeManager.MomentarilyIgnoreCameraInput();
		Vector3 clickOnPlane = GetClickOnPlane(delta.pos);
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
		// Unlike DragObjectAlongAxis, this uses the position that was passed in.
		Ray ray = cam.ScreenPointToRay(pos);
		// con el rayo obtengo el click
		if(plane.Raycast(ray,out distance))
		{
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
		// Both end distances below the range length means the object is still within the range.
		if((distMag2Max < limitMag && distMag2Min < limitMag) || float.IsNaN(distMag2Max) || float.IsNaN(distMag2Min) || float.IsInfinity(limitMag))
		{
			return;
		}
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
