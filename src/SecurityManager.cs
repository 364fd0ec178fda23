/*
 * Decides at start whether the build may run: it passes when it runs locally and canRunInLocal is
 * set, or when it runs on the configured domain. If it passes, or in the editor, the component
 * removes itself. Otherwise it redirects to hackedURL, calls Application.Quit and covers the
 * screen in black.
 */
using UnityEngine;

public class SecurityManager : MonoBehaviour {

    Texture2D blackTex;
    public string domain = "lessons.example";
    public string hackedURL = "http://lessons.example";
    public bool canRunInLocal = true;

	// Use this for initialization
	void Start () {
        if ((canRunInLocal && XApplicationSecurity.isRunningLocal) || XApplicationSecurity.IsRunningOnDomain(domain, true))
        {
            IsHacked(false);
        }
        else
        {
            IsHacked(true);
        }
	}

    void IsHacked(bool hacked)
    {
        if (!hacked || Application.isEditor)
        {
            Destroy(this);
            return;
        }
        XBrowser.Redirect(hackedURL);
        Application.Quit();

        // A 1x1 black texture, stretched over the whole screen each OnGUI pass.
        blackTex = new Texture2D(1, 1);
        blackTex.SetPixels(new Color[] { Color.black });
        blackTex.Apply();
        
    }

    void OnGUI()
    {
        if (blackTex != null && blackTex)
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTex);
    }
	
}
