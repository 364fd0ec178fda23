using UnityEngine;

public class CloseAppButton : MonoBehaviour
{
	
	// Update is called once per frame
	void Update () 
    {
	    // Repositioned every frame, so it follows window resizes.
	    transform.localPosition = new Vector3(Screen.width * 0.5f,Screen.height*0.5f,-.5f);
	}

    public void OnClick()
    {
     Application.Quit();
    }
}
