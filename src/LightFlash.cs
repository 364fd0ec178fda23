/*
 * Flashes a Light towards flashColor and a target intensity, holds there, then fades back to the
 * stored base values. Start captures the base values, and Fire starts the timer that Update reads.
 */
using UnityEngine;

public class LightFlash : MonoBehaviour {

	float startTime;
	float targetIntensity = 1;
	public float flashTime = 0.5f;
	public float fadeTime = 0.2f;
	float baseIntensity;
	Light targetLight;
	bool on;
	Color baseColor;
	public Color flashColor;

	// Use this for initialization
	void Start () {
		// The light shorthand gets the Light on this GameObject; without one the component removes
		// itself.
		if ( targetLight == null ) targetLight = light;

		if ( targetLight == null ) {
			Destroy (this);
			return;
		}

		baseIntensity = targetLight.intensity;
		baseColor = targetLight.color;
	}
	
	// Update is called once per frame
	void Update () {
		if ( !on ) return;

		float f = Time.time - startTime;
		if ( f < flashTime ) {
			// With flashTime 0.5 and fadeTime 0.2, the rise completes at 0.2 s and Lerp's clamping
			// holds the peak until 0.5 s.
			float frac = f / fadeTime;
			targetLight.intensity = Mathf.Lerp( baseIntensity, targetIntensity, frac);
			targetLight.color = Color.Lerp( baseColor, flashColor, frac );
		} else if ( f > flashTime ) {
			// The fade starts from the peak: at f = 0.6 s, frac is (0.6 - 0.5) / 0.2 = 0.5,
			// halfway back.
			float frac = ( f - flashTime ) / fadeTime;
			targetLight.intensity = Mathf.Lerp( targetIntensity, baseIntensity, frac);
			targetLight.color = Color.Lerp( flashColor, baseColor, frac );
		}

		// At 0.7 s the exact base values are restored and the flash stops.
		if ( f > flashTime + fadeTime ) {
			targetLight.intensity = baseIntensity;
			targetLight.color = baseColor;
			on = false;
		}
	}

	public void Fire(float intensity)
	{
		// The intensity given here is added to the base, so with a base of 1, Fire(2) peaks at 3;
		// the parameterless Fire keeps the last target.
		targetIntensity = intensity + baseIntensity;
		Fire();
	}

	public void Fire() {
		startTime = Time.time;
		on = true;
	}
}
