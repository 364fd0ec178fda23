/*
 * Opens a URL on click, using the Windows link in the Windows player or editor and the other link
 * everywhere else.
 */
using UnityEngine;

public class ButtonClickOpenLink : MonoBehaviour {

    public string link;
    public string windowsLink;

	void OnClick () {
        if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor){
            Application.OpenURL(windowsLink);
        }else{
            Application.OpenURL(link);
        }
    }
}
