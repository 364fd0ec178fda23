using UnityEngine;

/// <summary>
/// Sende algún mensaje al manager de acciones especiales (que asume debe tener 
/// un método de este estilo). Recibe un identificador único de acción como parámetro (string)
/// </summary>
public class OnClickCallUniqueManager : MonoBehaviour {

	private UniqueLessonManager manager;
	public string uniqueActionParameter = string.Empty;
	/// <summary>
	/// Ensures a DragByCollider exists, since that component is what sends SingleClick.
	/// </summary>
	void Start () {
		if(gameObject.GetComponent<DragByCollider>() == null)
		{
			gameObject.AddComponent<DragByCollider>();
		}
		manager = UniqueLessonManager.Instance;
	}
	/// <summary>
	/// DragByCollider sends SingleClick with a Vector2, so this version without parameters is
	/// called instead.
	/// </summary>
	public void SingleClick()
	{
		manager.ExecuteUniqueAction(uniqueActionParameter);
	}
}
