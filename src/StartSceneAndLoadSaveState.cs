using System.Collections;
using UnityEngine;

/// <summary>
/// Carried across the level reload on the "LoadSceneGO" object: once the reloaded lesson's
/// interface is on, the saved state in fileName (a path without ".xml") is applied to it, and the
/// object goes away.
/// </summary>
public class StartSceneAndLoadSaveState : MonoBehaviour {

	public string fileName;

	void OnLevelWasLoaded(int level) {
		StartCoroutine(LoadWhenReady());
	}

	// HtmlManager turns the interface on in two halves: the UI camera comes on, and half a second
	// later it may select its initial step. The state is applied after both.
	private IEnumerator LoadWhenReady() {
		Camera uiCamera = ReferenceManager.GetReference("Camera").camera;
		while(!uiCamera.enabled) {
			yield return null;
		}
		yield return new WaitForSeconds(0.6f);
		SaveManager.Instance.LoadSaveStateNow(fileName);
		Destroy(gameObject);
	}
}
