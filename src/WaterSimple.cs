/*
 * Scrolls two wave layers on the shared material every frame, in the editor as well, by writing
 * offset and scale matrices that the shader reads.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WaterSimple : MonoBehaviour
{
	public WaterSimple() {
	}
	
	void Update()
	{
		if (!GetComponent<Renderer>())
		    return;
		
		Material mat = GetComponent<Renderer>().sharedMaterial;
		if (!mat)
			return;

		Vector4 waveSpeed = mat.GetVector("WaveSpeed");
		float waveScale = mat.GetFloat("_WaveScale");
	    
		// Dividing by 40 slows the scroll: at 80 seconds t is 2, so the main wave is offset by
		// twice WaveSpeed's x and y.
		float t = Time.time / 40.0f;
	

		// main wave
		Vector3 waveOffset = new Vector3(t * waveSpeed.x, t * waveSpeed.y, 0);
		Vector3 waveScale4 = new Vector3(1.0f / waveScale, 1.0f / waveScale, 1);
		Matrix4x4 waveMatrix =  Matrix4x4.TRS (waveOffset, Quaternion.identity, waveScale4);
		mat.SetMatrix("_WaveMatrix", waveMatrix);

		// second wave 
		waveOffset = new Vector3(t * waveSpeed.z, t * waveSpeed.w, 0);
		// The second layer uses WaveSpeed's z and w, with a scale 0.45 times the main one.
		waveMatrix =  Matrix4x4.TRS (waveOffset, Quaternion.identity, waveScale4 * 0.45f);
		mat.SetMatrix("_WaveMatrix2", waveMatrix);
	
	}
}
