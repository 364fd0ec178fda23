using UnityEngine;

public class TabelaDisplay : MonoBehaviour {
	
	public TextAsset baseHtml;
	public FloatingHtmlPlane plane;
	public TextTokenHandler tokenHandler;
	public string presetPrefix = "Elem_";
	
	void Start () {
	
		// Checks if there is something to show
		if(plane == null || tokenHandler == null || baseHtml == null) {
			// Only this component is removed. The plane and token handler keep their own state.
			Destroy(this);
			return;
		}
		
		// Set the base files needed
		plane.HtmlFile = baseHtml;
		tokenHandler.presetPrefix = presetPrefix;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	// Clear the information
	public void Clear() {
		// "NONE" is passed as an ordinary id that the token handler resolves.
		ShowInfo("NONE");
	}
	
	// Shows the Element information, given a valid ID key
	public void ShowInfo(string id) {
		// The element text is placed into the "theContent" slot of the base page.
		plane.SetContent(tokenHandler.GetInfo(id), "theContent");
	}
}
