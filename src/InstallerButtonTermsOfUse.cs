/*
 * Shows the terms of use through the assigned InstallerSystem when clicked.
 */
using UnityEngine;

public class InstallerButtonTermsOfUse : MonoBehaviour {
    public InstallerSystem installerSystem;
    
    void OnClick()
    {
        installerSystem.ShowTermsOfUse();
    }
}
