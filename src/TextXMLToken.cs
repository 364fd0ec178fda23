/*
 * Fills a Text component with the localized message for a token from LanguageManager, in Start
 * and, when autoUpdate is set, every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextXMLToken : MonoBehaviour {
	public Text targetText;
	public bool autoUpdate = false;

	public string token = string.Empty; //eg. BUTTON_MENU_HITBALLS
	public string tagFileName = string.Empty; //eg. Data/text_tag

	void Start () {
		if (targetText == null) {
			targetText = gameObject.GetComponent<Text>();
		}

		UpdateText();
	}

	void Update () {
		if (autoUpdate) {
			UpdateText();
		}
	}

	public void UpdateText () {
		string message;
		// Empty tagFileName uses the default lookup; otherwise the token is looked up in the named
		// tag file.
		if (tagFileName == string.Empty) {
			message = LanguageManager.GetMessage(token);
		} else {
			message = LanguageManager.GetMessage(tagFileName, token);
		}

		targetText.text = message;
	}
}
