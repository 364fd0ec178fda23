using UnityEngine;

/// <summary>
/// Carried across a level load on the "SceneInitialStepSelector" object: once the level named
/// scene has loaded, HtmlManager is told to open stepName when its interface comes on, and the
/// object goes away.
/// </summary>
public class StartSceneAtParticularStep : MonoBehaviour {

	public string stepName;
	public string scene;

	// Runs after the new level's Awake calls and before its Start calls, so the step is set before
	// HtmlManager turns its interface on.
	void OnLevelWasLoaded(int level) {
		if(Application.loadedLevelName != scene) {
			return;
		}
		HtmlManager.Instance.SetInitialStepID(stepName);
		Destroy(gameObject);
	}
}
