/*
 * Each frame places toMirror at this object's position with X negated, in local or world
 * coordinates, then runs IndicatorTips.
 */
using UnityEngine;

public class MirroringBehaviour : LabObjectBehavior {

	public GameObject toMirror;
	protected Transform self;
	public bool keepHeight;
	public bool isLocal = true;

	// Use this for initialization
	void Start () {
		self = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(isLocal){
			if(!keepHeight){
				// E.g. local (2, 1, 3) puts toMirror at (-2, 1, 3); keepHeight keeps toMirror's
				// own y instead. The world-space branch ignores keepHeight.
				toMirror.transform.localPosition= new Vector3(self.localPosition.x*-1,self.localPosition.y,self.localPosition.z);
			}else{
				toMirror.transform.localPosition= new Vector3(self.localPosition.x*-1,toMirror.transform.localPosition.y,self.localPosition.z);
			}	
		}else{
			toMirror.transform.position= new Vector3(self.position.x*-1,self.position.y,self.position.z);			
		}
		
		IndicatorTips();
	}
}
