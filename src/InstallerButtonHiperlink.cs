/*
 * Opens the URL field in the system browser when the button is clicked.
 */
using UnityEngine;

public class InstallerButtonHiperlink : MonoBehaviour {
    public string URL = "http://publisher.example";
    
    void OnClick()
    {
        Application.OpenURL(URL);
    }
}
