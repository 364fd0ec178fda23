/*
 * Makes this object follow target's world position on the chosen axes and keep its own coordinates
 * on the rest; ExecuteInEditMode lets it follow in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PositionCopyBehaviour : MonoBehaviour
{
	public enum axisType
	{
		All,
		X,
		Y,
		Z,
		XY,
		YZ,
		XZ,
	}

	
	public axisType orientation;
	public GameObject target;

	/// <summary>
	/// Runs in LateUpdate so the copy uses the target's position after this frame's Update calls
	/// have moved it.
	/// </summary>
	private void LateUpdate()
	{
		if (target != null)
		{
			switch (orientation) {
			case axisType.All:
				transform.position = target.transform.position;
				break;
				
				case axisType.X:
				transform.position=new Vector3(target.transform.position.x,transform.position.y,transform.position.z);
				break;
				
				case axisType.Y:
				transform.position=new Vector3(transform.position.x,target.transform.position.y,transform.position.z);
				break;
				
				case axisType.Z:
				transform.position=new Vector3(transform.position.x,transform.position.y,target.transform.position.z);
				break;
				
				case axisType.XY:
				// XY example: target (1,2,3) and self (7,8,9) give (1,2,9).
				transform.position=new Vector3(target.transform.position.x,target.transform.position.y,transform.position.z);
				break;
				
				case axisType.YZ:
				transform.position=new Vector3(transform.position.x,target.transform.position.y,target.transform.position.z);
				break;
				
				case axisType.XZ:
				transform.position=new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z);
				break;
			}
		}
	}
}
