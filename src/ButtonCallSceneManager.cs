/*
 * Loads the scene named by sceneName when OnClick is invoked.
 */
using UnityEngine;

public class ButtonCallSceneManager : MonoBehaviour {

	public string sceneName;	


	void Start () {
	
	}
	
	private void OnClick() {
		Application.LoadLevel(sceneName);
	}
}
