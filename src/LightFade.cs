using UnityEngine;

/// <summary>
/// Brings its light's intensity toward finalIntensity, by fadeSpeed a second.
/// </summary>
public class LightFade : MonoBehaviour {

	public float finalIntensity;
	public float fadeSpeed = 1;

	void Update () {
		light.intensity = Mathf.MoveTowards(light.intensity, finalIntensity, fadeSpeed * Time.deltaTime);
	}
}
