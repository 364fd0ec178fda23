/*
 * Serializable per-step settings that TutorialUniqueManager matches by ID to place its focus panel
 * and load HTML.
 */
using UnityEngine;

[System.Serializable]
public class TutorialStepSetup {
	public string ID;
	public Vector2 anchorPos;
	public Vector2 stretchSize;
	public Material focusMaterial;
	/// <summary>
	/// Indexed by GlobalSettings.languageIndex, so it needs an entry for every language index in
	/// use.
	/// </summary>
	public TextAsset[] htmls;
}
