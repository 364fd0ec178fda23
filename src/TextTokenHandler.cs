using UnityEngine;

/// <summary>
/// Gives the text stored under presetPrefix plus an id, from the table named by tagFile.
/// </summary>
public class TextTokenHandler : MonoBehaviour {
	
	public string presetPrefix = "Elem_";
	public string tagFile = "Elements";
	
	public string GetInfo(string id) {
		return LanguageManager.GetMessage(tagFile, presetPrefix + id);
	}
}
