/*
 * Opens the package-selection view of the assigned InstallerSystem when clicked.
 */
using UnityEngine;

public class InstallerButtonChoose : MonoBehaviour {
    public InstallerSystem installerSystem;

    void OnClick()
    {
        installerSystem.ShowSelectPackages();
    }
}
