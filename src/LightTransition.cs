/*
 * Sets the intensity of every Light under target from that light's intensity at start, using the
 * chosen operation and factor. BaseSetup records the starting intensities, and each Update
 * recomputes every light from them. Results therefore never compound from frame to frame. The
 * public setters switch operation and factor at runtime, taking effect on the next Update.
 */
using UnityEngine;

public class LightTransition : MonoBehaviour {

	public GameObject target;
	protected Light[] lights;
	protected float[] newValues;
	protected float[] oldValues;
	protected float[] originalValues;

	public enum Operation{
		SetTo,
		Multiply,
		Add,
		Subtract,
		Divide,
		OneMinus
	}
	public Operation operation = Operation.Add;
	public float factor = 1;

	void Start () {
		BaseSetup();
	}
	
	// Update is called once per frame
	void Update () {
		CheckValues();	
	}

	protected void BaseSetup(){

		// Only lights present at Start are tracked; the three arrays run parallel to this one.
		lights = target.GetComponentsInChildren<Light>();
		originalValues = new float[lights.Length];
		oldValues = new float[lights.Length];
		newValues = new float[lights.Length];
		if(lights.Length > 0){
			for(int i = 0; i < lights.Length; i++){
				originalValues[i] = lights[i].intensity;
				oldValues[i] = originalValues[i];
				newValues[i] = originalValues[i];
			}
		}
	}	

	protected void CheckValues(){

		for(int i = 0; i < lights.Length; i++){
			ChangeValues(newValues[i],originalValues[i],lights[i]);
			// newValues follows the last applied intensity, and oldValues records it once it holds
			// steady for a frame.
			if(lights[i].intensity != newValues[i]){
				newValues[i] = lights[i].intensity;
			}else{
				oldValues[i] = lights[i].intensity;
			}
		}

	}

	/// <summary>
	/// The nv argument is overwritten in every case, so the result depends only on ov and factor.
	/// Example: Add with factor 1 on a light that started at 2 sets it to 3 every frame.
	/// </summary>
	protected void ChangeValues(float nv, float ov, Light l){

		switch(operation){
		case Operation.Multiply:
			nv = ov * factor;
			Calculate(nv,ov,l);
			break;
		case Operation.Add:
			nv = ov + factor;
			Calculate(nv,ov,l);
			break;
		case Operation.Subtract:
			nv = ov - factor;
			Calculate(nv,ov,l);
			break;
		case Operation.Divide:
			// A factor of 0 gives infinity for a positive starting intensity.
			nv = ov / factor;
			Calculate(nv,ov,l);
			break;
		case Operation.SetTo:
			nv = factor;
			Calculate(nv,ov,l);
			break;
		case Operation.OneMinus:
			// Ignores the starting intensity: a factor of 0.25 gives 0.75.
			nv = 1 - factor;
			Calculate(nv,ov,l);
			if(l.intensity == nv){
				ov = nv;
			}
			break;
		}
	}

	protected void Calculate(float nv, float ov, Light l){
		// Lerp with t = 1 returns nv exactly, so the change is immediate rather than gradual.
		l.intensity = Mathf.Lerp(ov,nv,1);
	}

	public void Multiply(float v){
		factor = v;
		operation = Operation.Multiply;
	}

	public void Add(float v){
		factor = v;
		operation = Operation.Add;
	}

	public void Subtract(float v){
		factor = v;
		operation = Operation.Subtract;
	}

	public void Divide(float v){
		factor = v;
		operation = Operation.Divide;
	}

	public void SetTo(float v){
		factor = v;
		operation = Operation.SetTo;
	}

	public void OneMinus(float v){
		factor = v;
		operation = Operation.OneMinus;
	}
}
