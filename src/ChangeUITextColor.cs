/*
 * Sets a Text component's colour, either directly or by index into a palette, and cycles through
 * the palette with wrap-around; Start applies the setOnStart entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeUITextColor : MonoBehaviour {
	public Text targetText;
	public Color[] colours = new Color[]{};

	public int setOnStart = 0;
	private int currentColour = 0;

	void Start () {
		if (targetText == null) {
			targetText = gameObject.GetComponent<Text>();
		}

		SetColour(setOnStart);
	}

	public void SetColour (int index) {
		// Out-of-range indices are ignored, leaving currentColour and the text unchanged.
		if (index < colours.Length && index >= 0) {
			currentColour = index;
			SetColour(colours[index]);
		}
	}

	public void SetColour (Color colour) {
		if (targetText != null) {
			targetText.color = colour;
		}
	}

	public void SetNextColour () {
		if (colours.Length > 0) {
			SetColour((currentColour+1) % colours.Length);
		}
	}
}
