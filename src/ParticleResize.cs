/*
 * Scales a particle system's start size by how much another object's local scale has changed since
 * Start. It uses either the mean of the three scale axes or one chosen axis. Start records the
 * reference scale and size, and every Update takes its ratio against them.
 */
using UnityEngine;

public class ParticleResize : MonoBehaviour {
	
	public enum ScaleMethod{byMiddle,byX,byY,byZ};
	
	public GameObject Object;
		
	public ParticleSystem particle;
	
	protected Vector3 originalScale;
	protected float originalPSize;
	
	public ScaleMethod referencia;
	
	
	
	// Use this for initialization
	void Start () {
		SetOriginalScale();
	}
	
	// Update is called once per frame
	void Update () {
		
		float mean=0, originalMean=0;
		
		switch (referencia)
		{
		case ScaleMethod.byMiddle:
			
			// Example: original scale (1,1,1) and start size 0.5, current scale (2,2,2): the ratio
			// is 2, so the start size becomes 1. Signs are dropped so a mirrored axis still gives
			// a positive size.
			mean=(Object.transform.localScale.x+Object.transform.localScale.y+Object.transform.localScale.z)/3;
			if(mean < 0){
				mean = -mean;	
			}
				
			originalMean=(originalScale.x+originalScale.y+originalScale.z)/3;
			
			if(originalMean < 0){
				originalMean = -originalMean;	
			}
			
			
			
			// Needs a nonzero original mean or axis value for the ratio to be defined.
			particle.startSize	= originalPSize * (mean/originalMean);
			
			break;
			
		case ScaleMethod.byX:
				
			mean=Object.transform.localScale.x;
			if(mean < 0){
				mean = -mean;	
			}
				
			originalMean=originalScale.x;
			
			if(originalMean < 0){
				originalMean = -originalMean;	
			}
			
			particle.startSize	= originalPSize * (mean/originalMean);
			
			break;
			
		case ScaleMethod.byY:
			
			mean=Object.transform.localScale.y;
			if(mean < 0){
				mean = -mean;	
			}
				
			originalMean=originalScale.y;
			
			if(originalMean < 0){
				originalMean = -originalMean;	
			}
			
			particle.startSize	= originalPSize * (mean/originalMean);
			
			break;
		case ScaleMethod.byZ:
			
			mean=Object.transform.localScale.z;
			if(mean < 0){
				mean = -mean;	
			}
				
			originalMean=originalScale.z;
			
			if(originalMean < 0){
				originalMean = -originalMean;	
			}
			
			particle.startSize	= originalPSize * (mean/originalMean);
			
			break;
		}
	}
	
	protected void SetOriginalScale()
	{
		originalScale=Object.transform.localScale;
		originalPSize=particle.startSize;
	}
}
