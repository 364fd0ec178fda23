/*
 * Starts installation through InstallerSystem.Install, passing false, when clicked.
 */
using UnityEngine;

public class InstallerButtonInstall : MonoBehaviour {
    public InstallerSystem installerSystem;
    
    void OnClick()
    {
        installerSystem.Install(false);
    }
}
