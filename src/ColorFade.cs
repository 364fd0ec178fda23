using UnityEngine;

/// <summary>
/// Fades a renderer's colour from fromColor to toColor over timeout seconds and holds it for
/// waitTime; inverted holds fromColor first and fades after. Each run ends on toColor and sends
/// ColorFadeEnd. A locked fade ignores Play.
/// </summary>
public class ColorFade : MonoBehaviour {

	public Color fromColor = Color.white;
	public Color toColor = Color.white;
	public float timeout = 1;
	public float waitTime;
	public bool inverted;
	public Renderer render;

	private bool playing;
	private bool locked;
	private float elapsed;

	/// <summary>
	/// Starts a run from fromColor; a call during a run starts it again, so a hover that plays it
	/// every frame keeps it on fromColor.
	/// </summary>
	public void Play () {
		if (locked)
			return;
		if (render == null)
			render = renderer;
		elapsed = 0;
		playing = true;
		render.material.color = fromColor;
	}

	/// <summary>
	/// Ends a run where it is, without ColorFadeEnd.
	/// </summary>
	public void Stop () {
		playing = false;
	}

	public void Lock () {
		locked = true;
	}

	public void Unlock () {
		locked = false;
	}

	void Update () {
		if (!playing)
			return;

		elapsed += Time.deltaTime;
		float fadeFrom = inverted ? waitTime : 0;
		float f = timeout > 0 ? (elapsed - fadeFrom) / timeout : 1;
		if (elapsed >= timeout + waitTime) {
			playing = false;
			render.material.color = toColor;
			SendMessage("ColorFadeEnd", SendMessageOptions.DontRequireReceiver);
		} else {
			render.material.color = Color.Lerp(fromColor, toColor, f);
		}
	}
}
