/*
 * Asks the assigned InstallerSystem to open the application when clicked.
 */
using UnityEngine;

public class InstallerButtonOpen : MonoBehaviour {
    public InstallerSystem installerSystem;
    
    void OnClick()
    {
        installerSystem.OpenApplication();
    }
}
